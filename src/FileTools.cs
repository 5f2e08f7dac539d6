/*
 * Reads and writes whole text files as UTF-8. ReadJson returns the file's text, or an empty string
 * when the file is absent, in which case it creates the file empty so a later WriteJson has
 * something to write to. Read errors are logged, and the empty string comes back. WriteJson
 * overwrites an existing file and does nothing when the file is missing.
 */
using System.IO;
using System;
using UnityEngine;
using System.Text;

public static class FileTools {

    public static string ReadJson(string path) {
        string json = string.Empty;
        //如果存在文件 读取文件
        if (File.Exists(path)) {
            StreamReader reader = new StreamReader(path, Encoding.UTF8);

            try {
                json = reader.ReadToEnd();
            }
            catch (Exception e) {
                Debug.LogError(e.ToString());
            }
            reader.Close();
        }
        else {
            // The stream is closed at once so the new file is not left locked.
            FileStream fs = File.Create(path);
            fs.Close();
        }

        return json;
    }

    public static void WriteJson(string path, string json) {
        //打开文件 将数据存入
        StreamWriter sw = null;

        if (File.Exists(path)) {
            // The false argument means overwrite, not append.
            sw = new StreamWriter(path, false, Encoding.UTF8);
            try {
                sw.Write(json);
            }
            catch (Exception e) {
                Debug.LogError(e.ToString());
            }
            sw.Close();
        }
    }
}
