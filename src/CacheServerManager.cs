/*
 * Stores the last chosen server id, and the one chosen before it, as UTF-8 text files under
 * Unity's persistent data path. It also keeps the current and previous server names in memory.
 * save reads the current file through getLastServer before overwriting it, so the former value
 * moves into the old-server file. When its file does not exist, getLastServer returns an empty
 * string and getOldLastServer returns "-1".
 */
using System;
using System.Text;
using System.IO;


public class CacheServerManager
{
	public static string tempServerFilePath =UnityEngine.Application.persistentDataPath+"/CacheServer.txt";
	public static string oldServerFilePath=UnityEngine.Application.persistentDataPath+"/CacheServerOld.text";
	
    private static String _oldserverName;
    private static String _serverName;
    public static Server[] servers;

    public static void save(String serverSid)
    {
		byte []temp=System.Text.Encoding.UTF8.GetBytes(serverSid);
		// This must run before the writes below, because it reads the id still on disk, which then
		// becomes the old-server entry.
		byte []temp2=System.Text.Encoding.UTF8.GetBytes(getLastServer());
		
		File.WriteAllBytes(oldServerFilePath,temp2);
		File.WriteAllBytes(tempServerFilePath,temp);
    }
	
	public static String getLastServer(){
	
		string result=string.Empty;
		if(File.Exists(tempServerFilePath)){
		FileStream fs = File.OpenRead(tempServerFilePath);    //OpenRead
        int length = 512;
        byte[] result1 = new byte[length];    //做一个缓存
		UTF8Encoding temp = new UTF8Encoding(true);
        while (fs.Read(result1, 0, result1.Length) > 0)    //如果缓存块不是空就一直循环
        {
            // A first read shorter than 512 bytes leaves the rest of the buffer zero, and TrimEnd
            // strips those trailing NUL characters from the decoded text.
            result = temp.GetString(result1);    //把缓存的块 都调成字符串
			result = result.TrimEnd('\0'); //去掉结束部的空字符
        }
        fs.Close();
		}
        return result;
	}
	
	public static String getOldLastServer(){
	
		string result="-1";
        
		if(File.Exists(oldServerFilePath)){
		FileStream fs = File.OpenRead(oldServerFilePath);    //OpenRead
        int length = 512;
        byte[] result1 = new byte[length];    //做一个缓存
		UTF8Encoding temp = new UTF8Encoding(true);
        while (fs.Read(result1, 0, result1.Length) > 0)    //如果缓存块不是空就一直循环
        {
            result = temp.GetString(result1);    //把缓存的块 都调成字符串
			result = result.TrimEnd('\0'); //去掉结束部的空字符
        }
        fs.Close();
		}
        return result;
	}

    public static void setserverName(String name)
    {
        // The first call leaves the previous name null, and each later call moves the current name
        // into it.
        if (_serverName != null)
        {
            _oldserverName = _serverName;
        }
        _serverName = name;
    }

    public static String getServerName()
    {

        return _serverName;
    }
    public static String getOldServerName()
    {

        return _oldserverName;
    }
   
}
