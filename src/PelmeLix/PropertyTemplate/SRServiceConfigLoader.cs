/*
 * Loads one JSON file whose folder and name are set before OpenConfigFile is called, and keeps the
 * parsed result for GetContext. Android reads through a web request, iOS and desktop read the file
 * directly, and every other platform fails.
 */
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

namespace PelmeLix {
   internal class SRServiceConfigLoader
    {
	    public string FileName = string.Empty;
	    private FileStream fs;

	    private JsonData json;

	    private string s_strConfigPath = "";

	    public SRServiceConfigLoader(string fileName)
	    {
		    FileName = fileName;
	    }

	    public SRServiceConfigLoader()
	    {
	    }

	    
	    public string ConfigPath
	    {
		    get { return s_strConfigPath; }
		    set { s_strConfigPath = value; }
	    }

		/// <summary>
		/// 打开配置文件
		/// </summary>
		/// <returns></returns>
		public bool OpenConfigFile()
	    {
		    // An empty name fails at once and leaves the previous result in place.
		    if(FileName == string.Empty)
		    {
			    return false;
		    }

		    if (Application.platform == RuntimePlatform.Android)
		    {
			    //Android端读不了本地文件，只能通过UnityWebRequest来加载
			    string path = ConfigPath + FileName;
			    using UnityWebRequest request = UnityWebRequest.Get(path);
			    request.SendWebRequest();

			    //设置一个超时时间，超时则读取失败
			    float kOverTime = 5.0f;
			    float curTime = Time.realtimeSinceStartup;

			    // The request is polled in a blocking loop on the calling thread for up to 5
			    // seconds of real time; a timeout logs an error and returns false.
			    while (!request.isDone)
			    {
				    if (Time.realtimeSinceStartup - curTime > kOverTime)
				    {
					    Debug.LogError("ReadFromFile TimeOut!" + "File:" + path);
					    return false;
				    }
			    }

			    string jsonStr = request.downloadHandler.text;
			    json = JsonMapper.ToObject(jsonStr);
			    if (null == json)
			    {
				    return false;
			    }

			    return true;
			}
		    else if(Application.platform == RuntimePlatform.IPhonePlayer)
		    {
			    // File.ReadAllText throws for a missing file, so on iOS and desktop a missing file
			    // raises an exception instead of returning false.
			    string jsonStr= File.ReadAllText(ConfigPath + FileName, Encoding.UTF8);
			    json = JsonMapper.ToObject(jsonStr);
			    if (null == json)
			    {
				    return false;
			    }

			    return true;
		    }
		    else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer
		             || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer
		             || Application.platform == RuntimePlatform.LinuxEditor || Application.platform == RuntimePlatform.LinuxPlayer)
		    {
			    string jsonStr= File.ReadAllText(ConfigPath + FileName, Encoding.UTF8);
			    json = JsonMapper.ToObject(jsonStr);
			    if (null == json)
			    {
				    return false;
			    }

			    return true;
		    }

		    return false;
	    }

	    /// <summary>
	    ///读取Json数据，自动类型切换
	    /// </summary>
	    /// <returns></returns>
	    public JsonData GetContext()
	    {
		    // Holds the last parsed document, so read it only after OpenConfigFile has returned
		    // true.
		    return json;

	    }

		/// <summary>
		/// 关闭文件
		/// </summary>
		public void CloseFile()
	    {
		    if (fs != null)
		    {
			    fs.Close();
		    }
	    }
    }
}
