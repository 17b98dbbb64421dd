/*
 * Holds parsed JSON settings. The constructor hands ReadIni to FastThread, ReadIni fills jsonData
 * if the file exists, HomePage reads one key from it, and Clear drops the data.
 */
using System.IO;
using Core;
using LitJson;
using Tool;
using UnityEngine;

namespace ApplicationManager
{
	public class TouchConfig : Singleton<TouchConfig>
	{
		private string ConfigPath;
		private bool mReadFinish;

		private JsonData jsonData;
        public TouchConfig()
		{
			ConfigPath = "Text/TouchConfigJson.ini";
			Singleton<FastThread>.getSingleton().AddThread("ReadIni",ReadIni, false);
		}

        public void ReadIni(object x)
		{
			mReadFinish = false;
			if (File.Exists(ConfigPath))
			{
				 jsonData = JsonMapper.ToObject(FileHelper.CopyFromResourcesToFile(Application.persistentDataPath, ConfigPath, ".txt"));
			}
			mReadFinish = true;
		}
		/// <summary>
		/// This needs a finished read of an existing file and no Clear since then; otherwise
		/// jsonData is null.
		/// </summary>
		public string  HomePage => (string)jsonData["HomePage"];

		public void Clear()
		{
			jsonData = null;
		}
      
    }
}
