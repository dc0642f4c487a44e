using UnityEngine;

/// <summary>
/// A row of ShowUnionScience: the union level (taskType 1) or one union research (taskType 2), with its running task if any.
/// </summary>
public class UnionScience_Box : MonoBehaviour
{
	public UISprite icon;
	public UILabel labelName;
	public UILabel labelTime;
	/// <summary>
	/// Opens the details; ShowUnionScience sets its cmd and data.
	/// </summary>
	public NGUI_buttonBase buttonDes;

	[HideInInspector] public GameObject window;
	[HideInInspector] public ShowUnionScience fawin;
	[HideInInspector] public int taskType;
	[HideInInspector] public Union union;
	[HideInInspector] public ChangeAttributeEffect effect;
	[HideInInspector] public UnionUpLevelTask lvupTask;
	[HideInInspector] public TechnologyTask teTask;

	/// <summary>
	/// True once the row's running task has no time left.
	/// </summary>
	public bool checkOver()
	{
		QueueTask task = taskType == 1 ? (QueueTask)lvupTask : teTask;
		return task != null && task.getLeaveTime() <= 0;
	}
}
