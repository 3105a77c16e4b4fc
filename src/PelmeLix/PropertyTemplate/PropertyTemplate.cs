/*
 * Singleton that loads and saves JSON property files, by default under PelmeLix/PropertyData in
 * the streaming assets folder. Reads go through one shared config loader, and writes go straight
 * to the file system. A set ReadConfigPath or WriteConfigPath replaces both the default folder and
 * the relative path. GetRelativePath derives a folder name from a property's Component field type.
 */
using System;
using System.IO;
using LitJson;
using UnityEngine;

namespace PelmeLix {
    public  class PropertyTemplate
    {
	    private static SRServiceConfigLoader loader=null;
	    static PropertyTemplate _ins = null;
	    /// <summary>
	    /// The static loader is created only here, so reading needs the instance to have been
	    /// obtained through Ins at least once.
	    /// </summary>
	    public static PropertyTemplate Ins {
		    get {
			    if (_ins == null) {
				    _ins = new PropertyTemplate();
				    if (loader == null)
				    {
					    loader = new SRServiceConfigLoader();
				    }
			    }

			    return _ins;
		    }
	    }

		/// <summary>
		/// 读取的路径
		/// </summary>
		public string ReadConfigPath { get; set; } = null;
		/// <summary>
		/// 保存的路径
		/// </summary>
		public string WriteConfigPath { get; set; } = null;

	    /// <summary>
	    /// Hold the last resolved folders; they are recomputed on every read or write.
	    /// </summary>
	    private string readConfigPath = string.Empty;
	    private string writeConfigPath = string.Empty;

	    private readonly string _configPath = Application.streamingAssetsPath + "/PelmeLix/PropertyData/";

		/// <summary>
		/// 获取读取配置文件的相对路径
		/// </summary>
		/// <param name="_propertys"></param>
		/// <returns>路径名</returns>
		public string GetRelativePath(SRPropertyBase _propertys)
	    {
			Type type=_propertys?.GetType();
			if (type!=null)
			{
				var fieldInfo=type.GetField("Component");
				var fieldType=fieldInfo?.FieldType;
				if (fieldType!=null)
				{
					var name=fieldType.Name;
					if (name.StartsWith("I"))
					{
						name=name.Substring(1,name.Length-1);
					}
					return name;
				}
			}
			return null;
	    }

	    /// <summary>
	    /// 读取Json数据
	    /// </summary>
	    /// <param name="fileName">文件名,默认PelmeLix/PropertyData相对路径下的文件</param>
	    /// <param name="relativePath">可以为空，如果不为空，应该是一个相对路径</param>
	    /// <returns>返回读取到的数据数据</returns>
		public JsonData ReadDataFromJson(string fileName, string relativePath = null) {
	        if (!fileName.EndsWith(".json"))
	        {
	            fileName += ".json";
	        }

	        // A non-empty ReadConfigPath wins and relativePath is ignored. Otherwise relativePath
	        // is appended to the default folder, so Foo becomes .../PelmeLix/PropertyData/Foo/
	        // after the slash check.
	        if (string.IsNullOrEmpty(ReadConfigPath))
	        {
		        readConfigPath=string.IsNullOrEmpty(relativePath)?_configPath:_configPath+relativePath;
	        }
	        else
	        {
		        readConfigPath = ReadConfigPath;
	        }
	        
	        if (!readConfigPath.EndsWith("/"))
	        {
		        readConfigPath+="/";
	        }

	        // The shared loader is reconfigured on every read, and its data is returned only when
	        // opening succeeds; any failure gives null.
	        loader.ConfigPath = readConfigPath;
	        loader.FileName = fileName;
	        if (loader.OpenConfigFile())
	        {
	           return loader.GetContext();
	        }
	        
	        return null;
	    }

		/// <summary>
		/// 保存数据
		/// </summary>
		/// <param name="jsonData">要保存的数据</param>
		/// <param name="fileName">保存的文件名，默认在PelmeLix/PropertyData/相对路径下</param>
		/// <param name="relativePath">可以为空，如果不为空，应该是一个相对路径</param>
		public void WriteDataToJson(JsonData jsonData, string fileName, string relativePath = null) {
	        if (!fileName.EndsWith(".json"))
	        {
	            fileName += ".json";
	        }

	        if (string.IsNullOrEmpty(WriteConfigPath))
	        {
		        writeConfigPath=string.IsNullOrEmpty(relativePath)?_configPath:_configPath+relativePath;
	        }
	        else
	        {
		        writeConfigPath = WriteConfigPath;
	        }

	        if (!Directory.Exists(writeConfigPath))
	        {
		        Directory.CreateDirectory(writeConfigPath);
	        }

	        string finalPath = string.Empty;
	        if (!writeConfigPath.EndsWith("/"))
	        {
		        finalPath = writeConfigPath + "/" + fileName;
	        }
	        else
	        {
		        finalPath = writeConfigPath + fileName;
	        }


	        if (!File.Exists(finalPath))
	        {
		        FileStream fileStream = new FileStream(finalPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
		        fileStream.Close();
	        }
	        // WriteAllText replaces the whole file with the serialized data.
	        File.WriteAllText(finalPath,JsonMapper.ToJson(jsonData));
	    }
    }
}
