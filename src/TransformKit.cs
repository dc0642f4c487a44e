using UnityEngine;

public static class TransformKit 
{
	
	//destory all objs in Transform not include itself
	public static void destroyChilds(Transform parent)
	{
		// Destroy is deferred to the end of the frame, so the children still count until then.
		Transform[] childs = getChilds(parent);
		for(int i=0;i<childs.Length;i++)
		{
			GameObject.Destroy(childs[i].gameObject);
		}
	}
	
	//destory all objs in Transform not include itself
	public static void destroyImmediateChilds(this Transform parent)
	{
		// Copying first matters here, because DestroyImmediate removes each child at once and
		// would shift the live child indices.
		Transform[] childs = getChilds(parent);
		for(int i=0;i<childs.Length;i++)
		{
			GameObject.DestroyImmediate(childs[i].gameObject);
		}
	}
	
	public static void destroyInndeiateComponent(TweenScale scale)
	{
		GameObject.DestroyImmediate(scale);
	}
	
	//only direct children are returned, not deeper levels
	public static Transform[] getChilds(Transform parent)
	{
		// Only direct children are returned.
		int count = parent.childCount;
		Transform[] transforms = new Transform[count];
		for(int i=0;i<transforms.Length;i++)
		{
			transforms[i] = parent.GetChild(i);
		}
		
		return transforms;
	}
	
	
}
