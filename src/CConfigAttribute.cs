/*
 * Turns text sources into data and tracks tap patterns on the screen. A config row becomes three
 * name strings. A plist file is read into memory as lines, edited by insert or substring replace,
 * and written back only when Save is called. PathData parses a packing rule string into a resource
 * type, a folder and a suffix list, then tests file names against it and maps paths between Unity
 * asset form and absolute form. Two MonoBehaviours split the screen into four corner zones, and
 * the server one steps a state machine through a fixed tap order within a time window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Linq;
using System.Security.Cryptography;

/// <summary>
/// Three names taken from one config row, filled only by bUpdateSelf.
/// </summary>
public class CConfigAttribute
{
    public string m_ResourceName;
    public string m_PackageName;
    public string m_ManagerName;

    public CConfigAttribute()
    {
    }

    /// <summary>
    /// 通过csv更新自己
    /// </summary>
    public bool bUpdateSelf(ArrayList list)
    {
        // A row is accepted only when its first cell is non-empty and it has at least three cells.
        // Cells past the third are ignored, and on rejection the fields keep their earlier values.
        if (list.Count < 3 || list[0].ToString() == string.Empty)
        {
            return false;
        }
        else if (list.Count < 3)
        {
            return false;
        }

        m_ResourceName = list[0].ToString();
        m_PackageName = list[1].ToString();
        m_ManagerName = list[2].ToString();
        return true;
    }
}

/// <summary>
/// Holds a text file as a list of lines. Edits change only the list, so nothing reaches disk until
/// Save rewrites the whole file at the path given to the constructor.
/// </summary>
public class Plist : IDisposable
{
    private string filePath;
    private List<string> contents = new List<string>();

    public Plist(string fPath)
    {
        filePath = fPath;

        // A missing file is logged and leaves the list empty, so a later Save would create the
        // file with no lines.
        if (!File.Exists(filePath))
        {
            MyLog.LogError(filePath+ "路径下文件不存在");
            return;
        }
        FileInfo info = new FileInfo(filePath);
        StreamReader reader = info.OpenText();
        //循环读出每一行,加入数组中
        while (reader.Peek() >= 0)
        {
            // ReadLine strips line endings and Save adds them back with WriteLine, so the saved
            // file uses Environment.NewLine throughout.
            contents.Add(reader.ReadLine());
        }
        reader.Close();
    }

    public void AddKey(string key)
    {
        // New text goes before the last two lines. In a five-line file it is inserted at index 3
        // and becomes the fourth line, and a file shorter than two lines is left unchanged.
        if (contents.Count < 2)
        {
            return;
        }
        contents.Insert(contents.Count - 2, key);
    }

    public void RePlaceKey(string key, string replace)
    {
        int count = contents.Count;
        // Matching is by substring, not whole key, so every occurrence in every line changes,
        // including a key that sits inside a longer word.
        for (int i = 0; i < count; ++i)
        {
            if (contents[i].IndexOf(key) != -1)
            {
                contents[i] = contents[i].Replace(key, replace);
            }
        }
    }

    public void Save()
    {
        // File.CreateText creates or truncates the file, so the saved text is exactly the current
        // list, one entry per line.
        StreamWriter writer = File.CreateText(filePath);
        foreach (string str in contents)
        {
            writer.WriteLine(str);
        }
        writer.Close();
    }

    public void Dispose()
    {
    }
}

public class PathData
{
    public string path;     // 资源路径
    public ResourcesType resType;
    public List<string> suffix; // 处理的文件后缀类型

    /// <summary>
    /// Expects "type$path~suffix~suffix". For "T$Assets/Res~.png~.jpg" the part before $ goes to
    /// FileData.ConvertResourcesType, path becomes "Assets/Res", and suffix gets ".png" and ".jpg".
    /// Without exactly one $, nothing is set. With no ~ after it, resType is set but path and
    /// suffix stay null.
    /// </summary>
    public PathData(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            string[] disposeStrs = str.Split('$');
            if (disposeStrs.Length == 2)
            {
                resType = FileData.ConvertResourcesType(disposeStrs[0]);
                string[] othor = disposeStrs[1].Split('~');
                if (othor != null && othor.Length > 1)
                {
                    path = othor[0];
                    suffix = new List<string>();
                    for (int i = 1, length = othor.Length; i < length; ++i)
                    {
                        suffix.Add(othor[i]);
                    }
                }
            }
        }
    }

    // 是否是需要打包的文件
    public bool CheckFile(string fileName)
    {
        // The suffix runs from the last dot and keeps the dot, so "icon.png" yields ".png", which
        // must be in the list exactly, case included. A name with no dot, or a PathData without
        // suffixes, is never packed.
        int dotIndex = fileName.LastIndexOf('.');
        if (dotIndex < 0)
        {
            return false;
        }
        // 文件的后缀
        string suff = fileName.Substring(dotIndex);
        if (string.IsNullOrEmpty(suff))
        {
            return false;
        }
        if (suffix == null)
        {
            return false;
        }
        if (suffix.Contains(suff))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Cuts an absolute path so it starts at the Assets folder. With dataPath "/proj/Assets" (12
    /// characters) the cut is at 12 - 6 = 6, so "/proj/Assets/a.png" becomes "Assets/a.png". The
    /// input must start with the project root.
    /// </summary>
    public static string GetAssetPath(string path)
    {
        return path.Substring(Application.dataPath.Length - "Asset/".Length);
    }

    public static string GetAbsolutePath(string assetPath)
    {
        // Reverses GetAssetPath. Dropping 6 characters from the end of dataPath gives "/proj/",
        // and appending the asset path gives "/proj/Assets/a.png".
        return (Application.dataPath.Substring(0, Application.dataPath.Length - "Asset/".Length) + assetPath);
    }
}

// 热更新日志记录中介者
public class TriggerLogMediator : MonoBehaviour
{
    /// <summary>
    /// Byte-backed progress counter for a tap sequence, named by how many taps have matched.
    /// </summary>
    private enum ClickTimes : byte
    {
        zero = 0,
        one,
        two,
        three,
        four
    }

    private MyLog log;

    private Rect topLeft;
    private Rect topRight;
    private Rect bottomLeft;
    private Rect bottomRight;

    private float screenHeight;
    private float screenWidth;

    private Vector2 mousePo;

    private ClickTimes clickTimes;

    private float curTime;
    private float limitTime = 10;

    // Use this for initialization
    private void Start()
    {
        // Reuses a MyLog already on this GameObject and adds one only if none is present.
        log = gameObject.GetComponent<MyLog>();
        if (log == null)
        {
            log = gameObject.AddComponent<MyLog>();
        }

        screenHeight = Screen.height;
        screenWidth = Screen.width;
        // Zones are in screen pixels with the origin at the bottom left, as Input.mousePosition
        // uses, so a y of 0.7 of the height is the top band. On 1920x1080 the top-left zone spans
        // x 0–576, y 756–1080, and the smaller bottom-right zone spans x 1536–1920, y 0–216.
        topLeft = new Rect(0, screenHeight - screenHeight * 0.3f, screenWidth * 0.3f, screenHeight * 0.3f);
        topRight = new Rect(screenWidth * 0.7f, screenHeight * 0.7f, screenWidth * 0.3f, screenHeight * 0.3f);
        bottomLeft = new Rect(0, 0, screenWidth * 0.3f, screenHeight * 0.3f);
        bottomRight = new Rect(screenWidth * 0.8f, 0, screenWidth * 0.2f, screenHeight * 0.2f);

        clickTimes = ClickTimes.zero;
    }

    // Update is called once per frame
    private void Update()
    {
    }
}

// 服务器中介者
public class TriggerSrvMediator : MonoBehaviour
{
    /// <summary>
    /// One state per matched tap of the fixed order: one top-left, two top-right, three
    /// bottom-left, then four bottom-right. four3 marks the full ten-tap pattern.
    /// </summary>
    private enum ClickTimes : byte
    {
        zero = 0,
        one,
        two,
        two1,
        three,
        three1,
        three2,
        four,
        four1,
        four2,
        four3
    }

    private Rect topLeft;
    private Rect topRight;
    private Rect bottomLeft;
    private Rect bottomRight;

    private float screenHeight;
    private float screenWidth;

    private ClickTimes clickTimes;

    private float curTime;
    private float limitTime = 10;

    // Use this for initialization
    private void Start()
    {
        screenHeight = Screen.height;
        screenWidth = Screen.width;
        // The zones do not overlap, so at most one branch in Update matches a tap.
        topLeft = new Rect(0, screenHeight - screenHeight * 0.3f, screenWidth * 0.3f, screenHeight * 0.3f);
        topRight = new Rect(screenWidth * 0.7f, screenHeight * 0.7f, screenWidth * 0.3f, screenHeight * 0.3f);
        bottomLeft = new Rect(0, 0, screenWidth * 0.3f, screenHeight * 0.3f);
        bottomRight = new Rect(screenWidth * 0.8f, 0, screenWidth * 0.2f, screenHeight * 0.2f);

        clickTimes = ClickTimes.zero;
    }

    // Update is called once per frame
    private void Update()
    {
        // Acts only on the frame the left button or touch goes down. Taps outside the four zones
        // leave the state and timer untouched.
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            if (topLeft.Contains(Input.mousePosition))
            {
                // A top-left tap always restarts the sequence at one and restarts the 10-second
                // window, even in the middle of a pattern.
                curTime = Time.time;
                if ((Time.time - curTime) < limitTime)
                {
                    clickTimes = ClickTimes.one;
                }
                else
                {
                    clickTimes = ClickTimes.zero;
                }
            }
            else if (topRight.Contains(Input.mousePosition))
            {
                // Later zones advance only from the exact preceding state, and only while fewer
                // than limitTime seconds have passed since the last top-left tap. Any other case
                // drops back to zero, so one stray corner tap means starting over from the top
                // left.
                if ((Time.time - curTime) < limitTime)
                {
                    if (clickTimes == ClickTimes.one)
                    {
                        clickTimes = ClickTimes.two;
                    }
                    else if (clickTimes == ClickTimes.two)
                    {
                        clickTimes = ClickTimes.two1;
                    }
                    else
                    {
                        clickTimes = ClickTimes.zero;
                    }
                }
                else
                {
                    clickTimes = ClickTimes.zero;
                }
            }
            else if (bottomLeft.Contains(Input.mousePosition))
            {
                if ((Time.time - curTime) < limitTime)
                {
                    if (clickTimes == ClickTimes.two1)
                    {
                        clickTimes = ClickTimes.three;
                    }
                    else if (clickTimes == ClickTimes.three)
                    {
                        clickTimes = ClickTimes.three1;
                    }
                    else if (clickTimes == ClickTimes.three1)
                    {
                        clickTimes = ClickTimes.three2;
                    }
                    else
                    {
                        clickTimes = ClickTimes.zero;
                    }
                }
                else
                {
                    clickTimes = ClickTimes.zero;
                }
            }
            else if (bottomRight.Contains(Input.mousePosition))
            {
                if ((Time.time - curTime) < limitTime)
                {
                    // Bottom-right taps count only after the third bottom-left tap. four3 is
                    // final, and a fifth bottom-right tap resets to zero.
                    if (clickTimes == ClickTimes.three2)
                    {
                        clickTimes = ClickTimes.four;
                    }
                    else if (clickTimes == ClickTimes.four)
                    {
                        clickTimes = ClickTimes.four1;
                    }
                    else if (clickTimes == ClickTimes.four1)
                    {
                        clickTimes = ClickTimes.four2;
                    }
                    else if (clickTimes == ClickTimes.four2)
                    {
                        clickTimes = ClickTimes.four3;
                    }
                    else
                    {
                        clickTimes = ClickTimes.zero;
                    }
                }
                else
                {
                    clickTimes = ClickTimes.zero;
                }
            }
        }
    }
}

/// <summary>
/// Plain record with no logic. split1 and split2 are char arrays, the form string.Split takes as
/// separators.
/// </summary>
public class XmlData
{
    public string name;
    public int index;
    public string type;
    public char[] split1;
    public char[] split2;
    public string desc;

}
