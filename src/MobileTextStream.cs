/*
 * Writes, appends, reads and deletes plain text files addressed by a folder and a file name joined
 * as path + "//" + name. Both CreateFile overloads write one line per string; the single-string
 * one swallows any exception, while the list one passes it to the caller. LoadFile returns the lines as an
 * ArrayList, or null when the file cannot be opened.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// 文本文件读写流.
/// </summary>
public class MobileTextStream
{
    /// <summary>
    /// Creates the file.
    /// </summary>
    /// <param name='path'>
    /// Path.指定文件路径.
    /// </param>
    /// <param name='name'>
    /// Name.指定文件名.
    /// </param>
    /// <param name='info'>
    /// Info.指定写入信息.
    /// </param>
    /// <param name='createNew'>
    /// 如果文件存在则是否以覆盖方式创建新文件或者以追加方式写入文件.
    /// </param>
    public static void CreateFile(string path, string name, string info, bool createNew = true)
    {
        // Any failure, such as a bad path or a denied write, is caught and ignored below, so
        // nothing is written and the method still returns normally.
        try
        {
            //如果此文件夹不存在则创建
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            StreamWriter sw = null;
            FileInfo t = new FileInfo(path + "//" + name);

            // With createNew true an existing file is truncated by CreateText; with false the text
            // is appended, and CreateText is used only when no file exists yet. MyLog.WriteToText
            // passes false, so each day's file collects every report.
            if (createNew)
            {
                sw = t.CreateText();
            }
            else
            {
                if (!t.Exists)
                {
                    sw = t.CreateText();
                }
                else
                {
                    sw = new StreamWriter(path + "//" + name, true);
                }
            }

            //以行的形式写入信息

            sw.WriteLine(info);
            //关闭流
            sw.Close();
            //清理缓存
            sw.Dispose();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// 创建新文件.
    /// </summary>
    /// <param name='path'>
    /// Path.文件路径.
    /// </param>
    /// <param name='name'>
    /// Name.文件名.
    /// </param>
    /// <param name='info'>
    /// Info.写入信息,使用转义符换行.
    /// </param>
    public static void CreateFile(string path, string name, List<string> info)
    {
        // Unlike the other overload, this one creates no missing folder and always overwrites; a
        // null list or a failed open is passed on to the caller.
        try
        {
            //创建文件,如果文件已经存在,则创建新文件,原有文件会被重写,
            StreamWriter sw;
            FileInfo t = new FileInfo(path + "//" + name);

            sw = t.CreateText();

            //以行的形式写入信息
            for (int i = 0, max = info.Count; i < max; i++)
            {
                sw.WriteLine(info[i]);
            }

            //关闭流
            sw.Close();
            //清理缓存
            sw.Dispose();
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// 读取文件内容.
    /// </summary>
    /// <returns>
    /// The file.返回文件中读取的内容，读取内容以转义符换行.
    /// </returns>
    /// <param name='path'>
    /// 文件路径.
    /// </param>
    /// <param name='name'>
    /// Name.
    /// </param>
    public static ArrayList LoadFile(string path, string name)
    {
        //使用流的形式读取
        StreamReader sr = null;

        try
        {
            // Only the open is guarded: a missing file or folder returns null, while an existing
            // empty file yields an empty list.
            sr = File.OpenText(path + "//" + name);
        }
        catch (Exception)
        {
            return null;
        }

        string line;
        ArrayList retList = new ArrayList();

        while ((line = sr.ReadLine()) != null)
        {
            retList.Add(line);
        }
        //关闭流
        sr.Close();
        //销毁流
        sr.Dispose();
        return retList;
    }

    /// <summary>
    /// 删除文件.
    /// </summary>
    /// <param name='path'>
    /// Path.
    /// </param>
    /// <param name='name'>
    /// Name.
    /// </param>
    public static void DeleteFile(string path, string name)
    {
        // Joins path and name the same way as the other methods, so it removes what CreateFile
        // wrote.
        File.Delete(path + "//" + name);
    }
}
