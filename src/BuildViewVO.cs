/*
 * Holds one slot's map coordinates, optional shadow coordinates and sid, read from an int array.
 * It derives the position and draw depth BuildView uses, both shifted by BuildManager's per-sid
 * offset.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// 对象属性
/// </summary>
public class BuildViewVO
{

    public int px;
    public int py;
    public int pz;
    public int sid;

    public int shaderX;
    public int shaderY;
    public int shaderZ;
    public BuildView view;
    /// <summary>
    /// 面值是否有光影
    /// </summary>
    public bool hasShader;

	private float z = -10;

    /// <summary>
    /// An array longer than four reads as px, py, pz, shaderX, shaderY, sid and turns hasShader on;
    /// otherwise it reads as px, py, pz, sid.
    /// </summary>
    public BuildViewVO(int[] s)
    {
        this.px = s[0];
        this.py = s[1];
        this.pz = s[2];
        if (s.Length > 4)
        {
            this.hasShader = true;
            this.shaderX = s[3];
            this.shaderY = s[4];
            this.sid = s[5];
        }
        else
        {
            this.sid = s[3];
        }
    }
    public Vector3 getPostion()
    {
        return new Vector3(px, py, pz - 10);
    }
    public int getInitLayer(int sid)
    {
        Vector3 offset = Vector3.zero;
        
        if (sid != 0)
        {
            for (int i = 0; i < BuildManager.BUILD_POSITION_OFFSET.Length; i++)
            {

                offset = BuildManager.getPosionOffset(sid);


            }

        }

        // Example: py 380 with no offset gives round(20 × 380 / 760) = 10; a higher py gives a
        // lower depth.
        int initLayer = (int)Mathf.RoundToInt(20 * (760 - (py + offset.z)) / 760);


        return initLayer;
    }
    /// <summary>
    /// 加载建筑物时微调位置需要调用此方式微调位置
    /// </summary>
    /// <param name="sid"></param>
    /// <returns></returns>
    public Vector3 getPostion(int sid)
    {
        Vector3 offset = Vector3.zero;
        
        if (sid != 0)
        {
            for (int i = 0; i < BuildManager.BUILD_POSITION_OFFSET.Length; i++)
            {

                offset = BuildManager.getPosionOffset(sid);


            }

        }

        z = -20 * (760 - (py + offset.z)) / 760;
        // Adds the sid offset on each axis and moves z back by 10.
        return new Vector3(px + offset.x, py + offset.y, pz + offset.z - 10);
    }

    public Vector3 getShaderPostion()
    {
        return new Vector3(shaderX, shaderY, shaderZ);
    }


}
