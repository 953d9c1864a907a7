using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelreTro;

namespace LorviRa.Development
{
    public class PersistentDataBackuper
    {
        [SerializeField] private class Data
        {
            public List<string> intKeys = new List<string>();
            public List<int> intValues = new List<int>();

            public List<string> stringkeys = new List<string>();
            public List<string> stringValues = new List<string>();

            internal void AddIntValue(string key, int value)
            {
                intKeys.Add(key);
                intValues.Add(value);
            }

            internal void AddStringValue(string key, string value)
            {
                stringkeys.Add(key);
                stringValues.Add(value);
            }
        }


        private static PersistentDataBackuper instance;
        private bool isEnabled = false;

        private Dictionary<string, int> intValues = new Dictionary<string, int>();
        private Dictionary<string, string> stringValues = new Dictionary<string, string>();

        public PersistentDataBackuper() { }

        public static PersistentDataBackuper Instance() {
           if (instance == null)
            {
                instance = new PersistentDataBackuper();
            }
            return instance;
        }

        public void SetEnabled(bool isEnabled) { this.isEnabled = isEnabled; }

        public void SetInt(string key, int value)
        {
            if (!isEnabled) return;

            intValues[key] = value;
        }

        public void SetString(string key, string value)
        {
            if (!isEnabled) return;

            stringValues[key] = value;
        }

        public void Save(int index)
        {
            if (!isEnabled) return;

            Data data = new Data();

            foreach(var intValue in this.intValues) {
                data.AddIntValue(intValue.Key, intValue.Value);
            }

            foreach (var stringValue in this.stringValues)
            {
                data.AddStringValue(stringValue.Key, stringValue.Value);
            }

            PlayerPrefsEx.SaveData(KeyFor(index), System.Text.Encoding.UTF8.GetBytes(UnityEngine.JsonUtility.ToJson(data)));
        }

        public void TryLoadBackup()
        {
            if (!isEnabled) return;

            int index = PlayerPrefs.GetInt("BackupToLoad", -1);
            if (index == -1) return;

            LoadOnNextStartup(-1);

            try
            {
                byte[] saveData = PlayerPrefsEx.LoadData(KeyFor(index));
                string saveDataContent = System.Text.Encoding.UTF8.GetString(saveData);

                Data data = JsonUtility.FromJson<Data>(saveDataContent);

                for (int i = 0; i < data.intKeys.Count; i++) {
                    PlayerPrefsEx.SetInt(data.intKeys[i], data.intValues[i]);
                }

                for (int i = 0; i < data.stringkeys.Count; i++) {
                    PlayerPrefsEx.SetString(data.stringkeys[i], data.stringValues[i]);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogErrorFormat("Could not load data snapshot {0}:\n{1}", index, e);
            }
        }

        public void LoadOnNextStartup(int index)
        {
            if (!isEnabled) return;

            PlayerPrefs.SetInt("BackupToLoad", index);
        }

        private string KeyFor(int index)
        {
            return string.Format("Backup_{0}", index);
        }

        public void ShareSnapShot(int index) {
            ShareAndroid(String.Empty, String.Empty, String.Empty, new String[] { Application.persistentDataPath + "/" + KeyFor(index) }, "text/*", true, string.Empty);
        }

        public static void ShareAndroid(string body, string subject, string url, string[] filePaths, string mimeType, bool chooser, string chooserText)
        {
#if UNITY_ANDROID
            using (var intentClass = new AndroidJavaClass("android.content.Intent"))
            using (var intentObject = new AndroidJavaObject("android.content.Intent")) {
                using (intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND")))
                using (intentObject.Call<AndroidJavaObject>("setType", mimeType))
                using (intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject))
                using (intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body)) {

                    if (!string.IsNullOrEmpty(url)) {
                        using (var uriClass = new AndroidJavaClass("android.net.Uri"))
                        using (var uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", url))
                            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
                    }
                    else if (filePaths != null) {
                        if (filePaths.Length == 1) {
                            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + filePaths[0]);
                            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
                        }
                        else {
                            using (var uriClass = new AndroidJavaClass("android.net.Uri"))
                            using (var fileList = new AndroidJavaObject("java.util.ArrayList")) {
                                for (int i = 0; i < filePaths.Length; i++) {
                                    using (var uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + filePaths[i])) {
                                        fileList.Call<bool>("add", uriObject);
                                    }
                                }
                                using (intentObject.Call<AndroidJavaObject>("putParcelableArrayListExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), fileList))
                                   ;
                            }
                        }
                    }

                    using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    using (var currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity")) {
                        if (chooser) {
                            using (var chooserIntent = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, chooserText))
                                currentActivity.Call("startActivity", chooserIntent);
                        }
                        else
                            currentActivity.Call("startActivity", intentObject);
                    }
                }
            }
#endif
        }
    }
}
