/*
 * Static helpers used across a Unity game, grouped into a few areas. There is folder creation and
 * deletion, and geometry for placement: random spawn points checked by raycast, nav mesh and
 * ground sampling, and a spiral walk over a square grid. There is a global time scale, plus
 * localized text lookup. Every GetText variant reads the language from the CGameConfig singleton
 * and funnels through GetLanguageText into the GUI text holder; the colour, race, quality and
 * attribute label helpers build on that. The rest covers UI tip placement and panel clipping, and
 * loading a CSV file into a FileStreamHolder using a per-table XML column schema. The only mutable
 * shared state is BaseTimeScale and the copied time scale, which the TimeScale and CopyTimeScale
 * properties read and write.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters;
using System.IO.Compression;
using CSV;

public class Common
{
    private static System.Collections.Generic.Dictionary<String, Int32> kz;
	/// <summary>
	/// Multiplier applied by the TimeScale setter, so every value assigned through TimeScale is
	/// scaled by it before reaching Time.timeScale.
	/// </summary>
	public static float BaseTimeScale = 1;
	/// <summary>
	/// Backing value for CopyTimeScale; this class only stores and returns it.
	/// </summary>
	private static float m_copyTimeScale  = 1.0f;
	// An id's main category is id / MAIN_TYPE_DIV (its leading digit): 3 equipment, 4 item.
	public const int MAIN_TYPE_DIV = 10000000;



    public static void CreatePath(string path)
    {
        //这个函数能创建文件夹。也能递归创建文件夹的文件夹。和文件目录里的文件。
        string uniquePath = path.Replace("\\", "/");
        // Backslashes were normalised above, so splitting on '/' handles both separator styles.
        string[] strSplit = uniquePath.Split('/');
        string tempPath = string.Empty;
        for (int i = 0; i < strSplit.Length; ++i)
        {
            // For every segment except the last, the accumulated path ends in "/", so
            // Path.HasExtension sees nothing after the separator and returns false. That means
            // only the final segment is ever skipped as a file name. Example:
            // "Assets/data/file.csv" creates "Assets/" and "Assets/data/" and skips "file.csv".
            tempPath += strSplit[i];
            if (i != strSplit.Length - 1) tempPath += "/";
            if (Path.HasExtension(tempPath)) 
                continue;
            if (!Directory.Exists(tempPath)) Directory.CreateDirectory(tempPath);
        }

    }

    /// <summary>
    /// Picks a uniformly random yaw and rotates Vector3.forward by it, giving a point on the
    /// horizontal circle of the given radius around the origin (y is always 0).
    /// </summary>
    public static Vector3 RandomOnCircle(float radius)
    {
        Quaternion quat = Quaternion.Euler(Vector3.up * UnityEngine.Random.Range(0.0f, 360.0f));
        return (quat * Vector3.forward * radius);
    }

    /// <summary>
    /// Recursively samples a point between minRadius and maxRadius around position, raised one
    /// unit. It rejects the point if a ray from it back toward position + up hits layer 15 within
    /// the sampled distance. Because the ray length equals the horizontal distance, it checks
    /// exactly the segment between the sample and the centre. The shared count makes the caller's
    /// counter grow with each rejected sample.
    /// </summary>
    public static Vector3 SummonRandomPosition(float minRadius, float maxRadius, Vector3 position, ref int count)
    {
        Vector3 dis = Vector3.zero;
        float randomLenthZ = UnityEngine.Random.Range(minRadius, maxRadius);
        dis = position + RandomOnCircle(randomLenthZ);
        dis += Vector3.up;
        Ray ray = new Ray(dis, position + Vector3.up - dis);
        // A hit on layer 15 between the sample and the centre means the point is blocked, so
        // another sample is drawn.
        if (Physics.Raycast(ray,randomLenthZ,1<<15))
        {
            // The old value is compared before the increment. Starting from count 0, the 22nd
            // blocked sample in a row returns Vector3.zero instead of recursing again.
            if (count++ >20) return Vector3.zero;
            dis = SummonRandomPosition(minRadius,maxRadius,position,ref count);
        }
        return dis;
    }

    /// <summary>
    /// Returns true when the folder is absent or was removed with all its contents; returns false
    /// only when Directory.Delete throws, after logging the exception.
    /// </summary>
    public static bool ClearDirectory(string path)
    {
        if (Directory.Exists(path))
        {
            try
            {
                Directory.Delete(path, true);
            }
            catch (Exception e)
            {
                MyLog.LogError(e);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// get distance between two vector3 in horizontal no contain height
    /// </summary>
    public static float GetHorizontalDis(Vector3 v1, Vector3 v2)
    {
        // Drops the y component of both points before measuring, so only x/z separation counts.
        return Vector3.Distance(new Vector3(v1[0], 0.0f, v1[2]), new Vector3(v2[0], 0.0f, v2[2]));
    }



    /// <summary>
    /// calc point in ray
    /// </summary>
    /// <param name="srcPosition">ray start position</param>
    /// <param name="dstPosition">ray end point</param>
    /// <param name="fDistance">distance</param>
    public static Vector3 GetRayPosition(Vector3 srcPosition, Vector3 dstPosition, float fDistance)
    {
        // The direction is normalised, so fDistance is measured in world units from srcPosition
        // regardless of how far away dstPosition is. When the two points coincide, normalized
        // yields a zero vector and srcPosition itself is returned.
        Vector3 direction = (dstPosition  - srcPosition).normalized;
        return srcPosition + direction * fDistance;
    }

    /// <summary>
    /// Returns the first transform named boneName under trans, including inactive ones and trans
    /// itself, or null when nothing matches.
    /// </summary>
    public static Transform GetBone(Transform trans, string boneName)
    {
		// An empty name or the literal "0" is treated as "no bone" and short-circuits the
		// hierarchy search.
		if (string.IsNullOrEmpty(boneName) || boneName.Equals("0"))
			return null;

		foreach (Transform tran in trans.GetComponentsInChildren<Transform>(true))
		{
			if (tran.name == boneName)
			{
				return tran;
			}
		}

		return null;
    }

    /// <summary>
    /// calc vectors range in horizontal
    /// </summary>
    public static float Get2DVecter3Length(Vector3 a, Vector3 b)
    {
        // Vector3 is a struct, so zeroing y here changes only the local copies, not the caller's
        // vectors.
        Vector3 source = a;
        source.y = 0;

        Vector3 target = b;
        target.y = 0;

		return Vector3.Distance(source,target);
    }

    /// <summary>
    /// calc navigation sample position
    /// </summary>
    /// <param name="srcPosition">position</param>
    /// <returns>new position</returns>
    public static Vector3 NavSamplePosition(Vector3 srcPosition)
    {
        Vector3 sourcePosition = srcPosition;

        NavMeshHit hit;
        hit = new NavMeshHit();
        // Builds a one-bit area mask for the nav mesh area named "Default", so sampling only snaps
        // to that area.
        int walkableMask = 1 << NavMesh.GetNavMeshLayerFromName("Default");

        // Searches up to 100 units around the input for the nearest nav mesh point; if none is
        // found, the original position is returned unchanged.
        if (NavMesh.SamplePosition(srcPosition, out hit, 100.0f, walkableMask))
        {
            sourcePosition = hit.position;
        }

        return sourcePosition;
    }

    /// <summary>
    /// calc position above ground
    /// </summary>
    /// <param name="srcPosition">position above ground</param>
    /// <param name="terrainLayer">terrain layer id</param>
    /// <returns>new position</returns>
    public static Vector3 GroundPosition(Vector3 srcPosition,int terrainLayer)
    {
		// Starting 5 units above the input lets the ray find ground slightly above the point as
		// well. With the 100-unit range, ground from 5 above down to 95 below srcPosition can be
		// hit.
		Ray ray = new Ray(srcPosition + Vector3.up * 5.0f, Vector3.down);
		RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo,100.0f,1<<terrainLayer))
		{
            return hitInfo.point;
        }

        // A miss returns Vector3.zero.
        return Vector3.zero;
    }

	/// <summary>
	/// Returns true when the angle at point between the directions to start and end exceeds 90
	/// degrees, which holds strictly inside the sphere whose diameter is start–end. Example: start
	/// (0,0,0), end (2,0,0), point (1,0,0) gives 180 degrees and true. Point (1,0,1) gives exactly
	/// 90 degrees and false.
	/// </summary>
	public static bool IsInLine(Vector3 point, Vector3 start, Vector3 end)
	{
		float angle = Vector3.Angle(point - start, point - end);
		if (angle <= 90.0f)
			return false;

		return true;
	}

    /// <summary>
    /// GetComponentsInChildren with true includes inactive descendants and o itself, so the whole
    /// hierarchy ends up on the new layer.
    /// </summary>
    public static void SetObjectAlllayer(GameObject o,int layer)
    {
        Transform[] trans = o.GetComponentsInChildren<Transform>(true);
        foreach (Transform tran in trans)
        {
            tran.gameObject.layer = layer;
        }
        o.layer = layer;
    }

    /// <summary>
    /// Skips the physics call silently when either collider or its transform is null, when either
    /// root object is inactive in the hierarchy, or when either collider is disabled.
    /// </summary>
    public static void IgnoreCollision(Collider collider1,Collider collider2, bool state = true)
    {
        if (null == collider1 || null == collider2)return;
        Transform tran1 = collider1.transform;
        Transform tran2 = collider2.transform;
        if (null == tran1 || null == tran2)return;
        if (!tran1.root.gameObject.activeInHierarchy || !tran2.root.gameObject.activeInHierarchy)return;
        if (!collider1.enabled || !collider2.enabled) return;
        Physics.IgnoreCollision(collider1, collider2, state);
    }

	/// <summary>
	/// Returns the distance at which a camera with vertical field of view filedOfView (degrees)
	/// spans height units, as cot(fov/2) × height/2. Example: fov 90 and height 10 give tan(45°) ×
	/// 5 = 5.
	/// </summary>
	public static float GetCameraDistance( float filedOfView ,float height)
	{
		float distance = float.NegativeInfinity;
        float halfFieldView = filedOfView / 2;
        float halfHeight = height / 2;
        distance = Mathf.Tan((90 - halfFieldView) * Mathf.Deg2Rad) * halfHeight;
		
		return distance;
	}

	/// <summary>
	/// The getter returns the engine's effective scale, so after setting TimeScale = 2 with
	/// BaseTimeScale 0.5, reading it back yields 1, not 2.
	/// </summary>
	public static float TimeScale
	{
		get
		{
			return Time.timeScale;
		}
		set
		{
			Time.timeScale = value * BaseTimeScale;
		}
	}

	public static float CopyTimeScale
	{
		get
		{
			return m_copyTimeScale;
		}
		set
		{
			m_copyTimeScale = value;
		}
	}

	/// <summary>
	/// Converts integer grid offsets into a world position around centerPos, with each cell sidelen
	/// apart on x and z and y left at centerPos.y.
	/// </summary>
	public static Vector3 GetJiugongPosition(Int32 xoffset, Int32 zoffset, Vector3 centerPos, float sidelen)
	{
		return centerPos + new Vector3(xoffset, 0, zoffset) * sidelen;
	}
	
	/// <summary>
	/// Advances (xoffset, zoffset) one cell along the square ring of radius circleCount, moving up
	/// the left side, right along the top, down the right side and left along the bottom. When the
	/// ring closes, it jumps to the lower-left corner of the next ring. Starting from (0,0,0), the
	/// else branch moves to (-1,-1) with ring 1. The next calls visit (-1,0), (-1,1), (0,1), (1,1),
	/// (1,0), (1,-1), (0,-1), then (-2,-2) with ring 2.
	/// </summary>
	public static void GetNextOffset(ref Int32 xoffset, ref Int32 zoffset, ref Int32 circleCount)
	{
		if (xoffset == -circleCount && (zoffset >= -circleCount && zoffset < circleCount))
		{
			zoffset++;
		}
		else if (zoffset == circleCount && (xoffset >= -circleCount && xoffset < circleCount))
		{
			xoffset++;
		}
		else if (xoffset == circleCount && (zoffset > -circleCount && zoffset <= circleCount))
		{
			zoffset--;
		}
		else if (zoffset == -circleCount && (xoffset > -circleCount && xoffset <= circleCount))
		{
			xoffset--;
			// Reaching the left side again on the bottom edge means the ring is complete, so the
			// walk moves straight to the next ring's start corner instead of revisiting
			// (-circleCount, -circleCount).
			if (xoffset == -circleCount)
			{
				circleCount++;
				xoffset = -circleCount;
				zoffset = -circleCount;
			}
		}
		else
		{
			// Any position not on the current ring's edges, such as the initial (0,0,0), restarts
			// the walk at the next ring's lower-left corner.
			circleCount++;
			xoffset = -circleCount;
			zoffset = -circleCount;
		}
	}
	
	
	/// <summary>
	/// Rotates p1 about center in the x/z plane by angleHude radians and flattens the result to
	/// center.y. Example: center at origin, p1 (1,0,0) and angle π/2 give (0,0,-1).
	/// </summary>
	public static Vector3 PointRotate(Vector3 center, Vector3 p1, double angleHude)
	{
		Vector3 p;
		p = new Vector3();
		double sinA = System.Math.Sin(angleHude);
		double cosA = System.Math.Cos(angleHude);
		
		double delN = (p1.x - center.x) * cosA + (p1.z - center.z) * sinA + center.x;
		double delN2 = -(p1.x - center.x) * sinA + (p1.z - center.z) * cosA + center.z;

		p.x = (float)delN;
		p.y = center.y;
		p.z = (float)delN2;
		return p;
	}

    /// <summary>
    /// Adds key1×3 + key2×2 to the number; DecodeNumber reverses this. Example: 10 with keys 1 and
    /// 2 becomes 17.
    /// </summary>
    public static double EncryptNumber(double number, Int32 key1, Int32 key2)
    {
        double result = number + key1 * 3 + key2 * 2;
        return result;
    }
    
    /// <summary>
    /// Same offset as the double overload; in C#'s default unchecked context the int sum wraps on
    /// overflow.
    /// </summary>
    public static Int32 EncryptNumber(Int32 number, Int32 key1, Int32 key2)
    {
        Int32 result = number + key1 * 3 + key2 * 2;
        return result;
    }

    public static double DecodeNumber(double number, Int32 key1, Int32 key2)
    {
        // Zero is passed through undecoded, so an encoded 0 reads back as 0 rather than -(key1×3 +
        // key2×2).
        if (number == 0)
        {
            return number;
        }
        return number - key1 * 3 - key2 * 2;
    }

    /// <summary>
    /// Decodes number2 and accepts it when it is within less than 1 of number1. Example: number1
    /// 10, number2 17, keys 1 and 2 decode to 10 and return true. Because 0 is not decoded, number2
    /// 0 matches any number1 strictly between -1 and 1.
    /// </summary>
    public static bool IsNumberAccordFormula(double number1, double number2, Int32 key1, Int32 key2)
    {
        double decodeNumber2 = DecodeNumber(number2, key1, key2);
        if (System.Math.Abs(decodeNumber2 - number1) < 1)
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// Switches an avatar between two looks. With clothes shown, the "clothes" child's MeshRenderer
	/// is enabled while every SkinnedMeshRenderer and the "shadow" child's MeshRenderer are
	/// disabled; hiding clothes reverses all three. Missing children are skipped.
	/// </summary>
	public static void ShowAvatarClothes(GameObject avatar, Boolean bShowClothes)
	{
		if (avatar == null)
		{
			return;
		}

		// Collected with inactive children included, so skinned meshes on disabled objects are
		// toggled too.
		SkinnedMeshRenderer[] smrs = avatar.GetComponentsInChildren<SkinnedMeshRenderer>(true);

		Transform clothesTransform = avatar.transform.Find("clothes");
		if (clothesTransform != null)
		{
			MeshRenderer clothesMeshRenderer = clothesTransform.GetComponent<MeshRenderer>();
			if (clothesMeshRenderer != null)
			{
				clothesMeshRenderer.enabled = bShowClothes;
			}
		}

		foreach (SkinnedMeshRenderer smr in smrs)
		{
			smr.enabled = !bShowClothes;
		}

		Transform shadow = avatar.transform.Find("shadow");
		if (shadow != null)
		{
			MeshRenderer shadowsmr = shadow.GetComponent<MeshRenderer>();
			if (shadowsmr != null)
			{
				shadowsmr.enabled = !bShowClothes;
			}
		}

	}


    #region allHolder
    public static string GetText(Int32 uiID)
    {
        // The int id is cast to UInt32 in C#'s default unchecked context, so a negative id becomes
        // a large unsigned value rather than failing.
        return GetText((UInt32)uiID);
    }

	public static string GetText(Int32 uiID,bool bNeedReplac)
	{
		return GetText((UInt32)uiID, bNeedReplac);
	}
    
    /// <summary>
    /// '@' in stored text marks a line break and is always turned into "\n" here. A missing id
    /// yields an empty string.
    /// </summary>
    public static string GetText(UInt32 uiID)
    {
        String text = GetLanguageText(uiID, SingletonObject<CGameConfig>.GetInst().LanguageType);
        text = text.Replace("@", "\n");
        return text;
    }

	/// <summary>
	/// When bNeedReplac is false, '@' becomes a space, for single-line labels.
	/// </summary>
	public static string GetText(UInt32 uiID, bool bNeedReplac)
	{
		String text = GetLanguageText(uiID, SingletonObject<CGameConfig>.GetInst().LanguageType);
		if (bNeedReplac)
		{
			text = text.Replace("@", "\n");
		}
		else
		{
			text = text.Replace("@", " ");
		}
		return text;
	}

    /// <summary>
    /// Fills "%s" placeholders in order by appending args[i] to the i-th piece of the split text.
    /// Example: "A%sB%sC" with 1 and 2 gives pieces A, B and C and the result "A1B2C". Text with no
    /// "%s" is returned as-is and the args are ignored. Placeholders without a matching arg simply
    /// disappear.
    /// </summary>
    public static string GetTextS(UInt32 uiID, params object[] args)
    {
        String text = GetLanguageText(uiID, SingletonObject<CGameConfig>.GetInst().LanguageType);
        text = text.Replace("@", "\n");
        string[] split = { "%s" };
        string[] contents = text.Split(split, StringSplitOptions.None);
        if (contents.Length <= 1)
        {
            return text;
        }
        for (int i = 0; i < args.Length; i++)
        {
            string arg = args[i].ToString();
            // Only args beyond the number of pieces are logged and dropped. One extra arg is
            // appended after the last piece, so "A%sB" with 1 and 2 yields "A1B2".
            if (i >= contents.Length)
            {
                MyLog.LogError("Args lenght more than split string!");
                continue;
            }
            contents[i] += arg;
        }
        text = string.Empty;
        for (int i = 0; i < contents.Length; i++ )
        {
            text += contents[i];
        }
        return text;
    }

    /// <summary>
    /// Returns an empty string when the id has no entry or when the language type has no case
    /// below.
    /// </summary>
    private static String GetLanguageText(UInt32 uiID, eLanguageType type)
    {
        GUITextContent gTextContent = HolderManager.m_GUITextHolder.GetStaticInfo(uiID);
        if (gTextContent == null)
        {
            return string.Empty;
        }
        string languageText = string.Empty;
        switch (type)
        {
            case eLanguageType.SimpleChinese:
                languageText = gTextContent.SimpleChinese;
                break;
            case eLanguageType.English:
                languageText = gTextContent.English;
                break;
            case eLanguageType.TraditionalChinese:
                languageText = gTextContent.TraditionalChinese;
                break;
            case eLanguageType.YinDu:
                languageText = gTextContent.YinDu;
                break;
            case eLanguageType.YueNan:
                languageText = gTextContent.YueNan;
                break;
            case eLanguageType.TaiGuo:
                languageText = gTextContent.TaiGuo;
                break;
            case eLanguageType.Korean:
                languageText = gTextContent.HanGuo;
                break;
        }
        return languageText;
    }
    #endregion

    public static byte GetJobType(PlayerContent content)
    {
        // The job is the last decimal digit of the player content's key. Example: key 1023 gives
        // job 3.
        return (byte)(content.Key % 10);
    }

	public static List<Int32> GetSounds(ActionContent content)
	{
		List<Int32> Sounds = CommonFunction.GetSounds( content.Sounds );
		return Sounds;
	}

    /// <summary>
    /// Returns 0 when there are no random effects. Otherwise it picks one uniformly, since the int
    /// Random.Range excludes its upper bound.
    /// </summary>
    public static Int32 GetRandomEffect(ActionContent content)
    {
        Int32 playEffect = 0;
        if (content.RandomEffects.Count == 0)
        {
            return playEffect;
        }
        Int32 index = UnityEngine.Random.Range(0, content.RandomEffects.Count);
        playEffect = content.RandomEffects[index];
        return playEffect;
    }

    /// <summary>
    /// The randomly chosen effect comes first and is added even when it is 0 because no random
    /// effects exist; the fixed effects follow in their stored order.
    /// </summary>
    public static List<Int32> GetPlayEffects(ActionContent content)
    {
        List<Int32> playEffects = new List<int>();
        playEffects.Clear();
        Int32 playEffect = GetRandomEffect(content);
        playEffects.Add(playEffect);
        playEffects.AddRange(content.FixedEffects);
        return playEffects;
    }

    /// <summary>
    /// Does nothing when the panel is null, the name is empty, or the named element is not a
    /// CLabel. The text is set with '@' turned into line breaks.
    /// </summary>
    public static void SetStaticLabel(CPanel mPanel, string mName, Int32 guiText)
    {
        if (mPanel != null && !string.IsNullOrEmpty(mName))
        {
            CLabel mLabel = mPanel.GetElementBase(mName, true) as CLabel;
            if (mLabel != null)
            {
                mLabel.Text = Common.GetText(guiText,true);
            }
        }
    }

    public static string GetPhyleString(ePhyleType type)
    {
        // The name id is 2940001 plus the race value minus one, so consecutive race values use
        // consecutive text ids.
        string name = Common.GetText(2940001 + (int)(type - 1));
        switch (type)
        {
            case ePhyleType.Renzu:
                // The name is wrapped in an "[rrggbb]" … "[-]" colour tag pair; races without a
                // case return an empty string.
                return "[" + "ffffff" + "]" + name + "[-]";
            case ePhyleType.Jingling:
                return "[" + "22ff22" + "]" + name + "[-]";
            case ePhyleType.Airen:
                return "[" + "ffa400" + "]" + name + "[-]";
            case ePhyleType.Shouren:
                return "[" + "7d7dff" + "]" + name + "[-]";
            case ePhyleType.Wangling:
                return "[" + "a9a9a9" + "]" + name + "[-]";
            case ePhyleType.Chongzu:
                return "[" + "00ffdf" + "]" + name + "[-]";
            case ePhyleType.Emo:
                return "[" + "ff4444" + "]" + name + "[-]";
            case ePhyleType.Jixie:
                return "[" + "ffa400" + "]" + name + "[-]";
            case ePhyleType.Longzu:
                return "[" + "ff2ff1" + "]" + name + "[-]";
            case ePhyleType.Tuteng:
                return "[" + "90bfff" + "]" + name + "[-]";
            case ePhyleType.Bianyi:
                return "[" + "3c5eff" + "]" + name + "[-]";
            case ePhyleType.Kuilei:
                return "[" + "ff893c" + "]" + name + "[-]";
            case ePhyleType.God:
                return "[" + "ffff22" + "]" + name + "[-]";
        }
        return String.Empty;
    }

    //通过Color 得到 string 6位16进制字符
    public static string GetColorString(Color color)
    {
        //把数字装进一个临时的字符串

        string redString = ((int)(color.r * 255)).ToString("x8");

        // Each channel is scaled to 0–255, truncated to int and formatted as 8 lowercase hex
        // digits; only the last two are kept below. Example: r 1.0 gives 255, then "000000ff",
        // then "ff".
        string greenString = ((int)(color.g * 255)).ToString("x8");

        string blueString = ((int)(color.b * 255)).ToString("x8");

        //截断返回的字符串，只取后两位数字    
        redString = redString.Substring((redString.Length - 2), 2);

        greenString = greenString.Substring((greenString.Length - 2), 2);

        blueString = blueString.Substring((blueString.Length - 2), 2);

        // Concatenated as rrggbb without '#' or alpha, matching the colour tag format used by
        // GetPhyleString.
        return redString + greenString + blueString;
    }

	/// <summary>
	/// Maps a quality byte to a fixed opaque colour; values outside the listed qualities fall back
	/// to white.
	/// </summary>
	public static Color GetQualityColor(byte byQuality)
	{
		switch ((eItemQuality)byQuality)
		{
			case eItemQuality.Normal:
				return new Color(255 / 255.0f, 255 / 255.0f, 255 / 255.0f, 255 / 255.0f);
			case eItemQuality.Green:
				return new Color(109 / 255.0f, 219 / 255.0f, 79 / 255.0f, 255 / 255.0f);
			case eItemQuality.Blue:
				return new Color(96 / 255.0f, 133 / 255.0f, 255 / 255.0f, 255 / 255.0f);
			case eItemQuality.Purple:
				return new Color(175 / 255.0f, 92 / 255.0f, 231 / 255.0f, 255 / 255.0f);
			case eItemQuality.Gold:
				return new Color(241 / 255.0f, 193 / 255.0f, 46 / 255.0f, 255 / 255.0f);
			case eItemQuality.DarkGold:
				return new Color(255 / 255.0f, 153 / 255.0f, 20 / 255.0f, 255 / 255.0f);
			case eItemQuality.Cyan:
				return new Color(0 / 255.0f, 220 / 255.0f, 230 / 255.0f, 255 / 255.0f);
			case eItemQuality.Red:
				return new Color(255 / 255.0f, 22 / 255.0f, 22 / 255.0f, 255 / 255.0f);
			default:
				return Color.white;
		}
	}

    /// <summary>
    /// Returns the localized colour name for a quality. Qualities without a case here, including
    /// Cyan, return an empty string.
    /// </summary>
    public static string GetColorName(byte byQuality)
    {
        switch ((eItemQuality)byQuality)
        {
            //普通为白色
            case eItemQuality.Normal:
                return Common.GetText(5200007);
            //绿色
            case eItemQuality.Green:
                return Common.GetText(5200008);
            //蓝色
            case eItemQuality.Blue:
                return Common.GetText(5200009);
            //亮紫色
            case eItemQuality.Purple:
                return Common.GetText(5200010);
            //金色
            case eItemQuality.Gold:
                return Common.GetText(5200011);
            //橙色
            case eItemQuality.DarkGold:
                return Common.GetText(5200012);
            //红色
            case eItemQuality.Red:
                return Common.GetText(5200013);
        }
        return string.Empty;
    }

	/// <summary>
	/// Positions a tip sprite next to the mouse in UI units. The units use a 768-unit-tall
	/// reference, with the origin at the screen centre. The sprite is shifted left by its width on
	/// the right half and raised by its height on the bottom half, so it opens toward the screen
	/// centre. posIndex then shifts it right by whole widths, and the y value is clamped to keep
	/// its full height within the reference screen.
	/// </summary>
	public static Vector3 GetTipsPos(float sprWidth,float sprHeight, int posIndex = 0)
	{
		Vector3 mousePos = Input.mousePosition;  
		// Scale from pixels to reference units; x uses the same height-based factor so UI units
		// stay square. Example: on a 1024×768 screen the factor is 1 and mouse (100,100) becomes
		// (-412,-284).
		float fixScale = Screen.height / 768f; 
		float ScreenScale = fixScale;
		float relativeMousePosX = (mousePos.x - Screen.width  / 2f) / ScreenScale;
		float relativeMousePosY = (mousePos.y - Screen.height / 2f) / fixScale;
		float posX = 0;
		float posY = 0;
		// A mouse exactly on a centre line falls into the first matching branch, so the checks are
		// ordered from bottom-left to top-right.
		if (mousePos.x <= Screen.width / 2f && mousePos.y <= Screen.height / 2f) 
		{
			posX = relativeMousePosX;
			posY = relativeMousePosY + sprHeight;
		}
		else if (mousePos.x <= Screen.width / 2f && mousePos.y >= Screen.height / 2f)
		{
			posX = relativeMousePosX;
			posY = relativeMousePosY;
		}
		else if (mousePos.x >= Screen.width / 2f && mousePos.y <= Screen.height / 2f)
		{
			posX = relativeMousePosX - sprWidth;
			posY = relativeMousePosY + sprHeight;
		}
		else if (mousePos.x >= Screen.width / 2f && mousePos.y >= Screen.height / 2f)
		{
			posX = relativeMousePosX - sprWidth;
			posY = relativeMousePosY;
		}
		posX += posIndex * sprWidth;
		// The returned y is the tip's top edge. These clamps keep the top at most 384 and the
		// bottom edge (posY − sprHeight) at least -384.
		if (posY > 384)
		{
			posY = 384;
		}
		if (posY - sprHeight < -384)
		{
			posY = -384 + sprHeight;
		}
		
		return new Vector3(posX, posY, 0);
	}

	/// <summary>
	/// 设置UIPanel的裁剪范围，reLocateAll方法本身会计算包围盒并设置clipOffset，用这个方法设置裁剪范围后为防止clipOffset和panel的localPosition两个值出现错误偏移
	/// fix一次clipOffset和localPosition的同步量
	/// </summary>
	public static void SetPanelClip(UIPanel panel, Vector3 value)
	{
		if (null == panel)
			return;

		Vector3 oldV = panel.transform.localPosition;
		// Moves the panel so its localPosition equals value.
		panel.transform.localPosition += value - oldV;
		Vector2 clipVec2 = panel.clipOffset;
		// Subtracting the movement from clipOffset keeps the clip area over the same content.
		// Example: moving from (0,0) to (10,5) lowers clipOffset by (10,5).
		clipVec2.x -= panel.transform.localPosition.x - oldV.x;
		clipVec2.y -= panel.transform.localPosition.y - oldV.y;
		panel.clipOffset = clipVec2;
	}

    /// <summary>
    /// Parses a CSV into a FileStreamHolder, one element per data row. Each column's type comes
    /// from the j-th entry of an XML schema, and each value is appended to that element's list for
    /// its type. Values therefore sit in column order within each typed list. Example: schema int,
    /// string, int gives intList [col0, col2] and stringList [col1]. Returns null if the CSV cannot
    /// be loaded.
    /// </summary>
    public static FileStreamHolder LoadLocalCSV(string path, string holdName)
    {
        CsvStreamReader csv = new CsvStreamReader(path);
        if (!csv.LoadCsvFile())
        {
            UnityEngine.Debug.Log("read config:" + path + "...error");
            return null;
        }
        string name = Path.GetFileNameWithoutExtension(path);
        ArrayList lineList = csv.GetRowList();
        FileStreamHolder holder = ScriptableObject.CreateInstance<FileStreamHolder>();
        holder.content = new List<FileStreamElement>();
        MyXmlReader reader = null;
        //trigger 配合加载
        if (holdName.Equals("TriggerHolder"))
        {
            reader = new MyXmlReader("Assets/xml/trigger.xml", holdName);
        }
        else
        {
            reader = new MyXmlReader("Assets/xml/" + name + ".xml", holdName);
        }
        int i = 0;
        foreach (ArrayList line in lineList)
        {
            // The first CSV row is skipped as the header.
            if (i == 0)
            {
                ++i;
                continue;
            }
            int j = 0;
            FileStreamElement element = new FileStreamElement();
            foreach (object value in line)
            {
                XmlData xml = reader.GetData(j);
                // Columns missing from the schema are skipped, except column 0, which is still
                // read as an int so the row keeps its first value as intList[0].
                if (xml == null)
                {
                    if (j == 0)
                    {
                        if (element.intList == null)
                        {
                            element.intList = new List<int>();
                        }
                        element.intList.Add(CommonHolder.GetInt32(value));
                    }
                    ++j;
                    continue;
                }
                // A schema type not listed below adds nothing, but j still advances so later
                // columns stay aligned.
                switch (xml.type)
                {
                    case "int":

                        if (element.intList == null)
                        {
                            element.intList = new List<int>();
                        }
                        
                        element.intList.Add(CommonHolder.GetInt32(value));
                        break;
                    case "string":
	
      
                        if (element.stringList == null)
                        {
                            element.stringList = new List<string>();
                        }
                        
                        element.stringList.Add(CommonHolder.GetString(value));
                        break;
                    case "byte":
              
                        if (element.byteList == null)
                        {
                            element.byteList = new List<byte>();
                        }
                        
                        element.byteList.Add(CommonHolder.GetByte(value));
                        break;
                    case "float":

                        if (element.floatList == null)
                        {
                            element.floatList = new List<float>();
                        }
                        
                        element.floatList.Add(CommonHolder.GetSingle(value));
                        break;
                    case "bool":
    
                        if (element.boolList == null)
                        {
                            element.boolList = new List<bool>();
                        }
                        
                        element.boolList.Add(CommonHolder.GetBoolean(value));
                        break;
                    case "intlist":

                        if (element.intContentList == null)
                        {
                            element.intContentList = new List<BaseIntContent>();
                        }
                        BaseIntContent intContent = new BaseIntContent();
                        // List types split the cell with the schema's split1 separator; the nested
                        // "listlist" types below split further with split2.
                        intContent.list = CommonHolder.TransStrToIntList(value,xml.split1);
                        element.intContentList.Add(intContent);
                        break;
                    case "stringlist":

                        if (element.stringContentList == null)
                        {
                            element.stringContentList = new List<BaseStringContent>();
                        }
                        BaseStringContent stringContent = new BaseStringContent();
                        stringContent.list = CommonHolder.TransStrToStringList(value, xml.split1);
                        element.stringContentList.Add(stringContent);
                        break;
                    case "floatlist":

                        if (element.floatContentList == null)
                        {
                            element.floatContentList = new List<BaseFloatContent>();
                        }
                        BaseFloatContent floatContent = new BaseFloatContent();
                        floatContent.list = CommonHolder.TransStrToFloatList(value, xml.split1);
                        element.floatContentList.Add(floatContent);
                        break;
                    case "bytelist":

                        if (element.byteContentList == null)
                        {
                            element.byteContentList = new List<BaseByteContent>();
                        }
                        BaseByteContent byteContent = new BaseByteContent();
                        byteContent.list = CommonHolder.TransStrToByteList(value, xml.split1);
                        element.byteContentList.Add(byteContent);
                        break;
                    case "stringlistlist":

                        if (element.stringContentListList == null)
                        {
                            element.stringContentListList = new List<BaseStringListList>();
                        }
                        BaseStringListList stringCont = new BaseStringListList();
                        stringCont.list = CommonHolder.TransStrToListStringClass(value, xml.split1, xml.split2);
                        element.stringContentListList.Add(stringCont);
                        break;
                    case "intlistlist":

                        if (element.intContentListList == null)
                        {
                            element.intContentListList = new List<BaseIntListList>();
                        }
                        BaseIntListList intCont = new BaseIntListList();
                        intCont.list = CommonHolder.TransStrToListIntClass(value, xml.split1, xml.split2);
                        element.intContentListList.Add(intCont);
                        break;
                    case "floatlistlist":

                        if (element.floatContentListList == null)
                        {
                            element.floatContentListList = new List<BaseFloatListList>();
                        }
                        BaseFloatListList floatCont = new BaseFloatListList();
                        floatCont.list = CommonHolder.TransStrToListFloatClass(value, xml.split1, xml.split2);
                        element.floatContentListList.Add(floatCont);
                        break;
                    case "vector2":

                        if (element.vector2List == null)
                        {
                            element.vector2List = new List<Vector2>();
                        }
                        element.vector2List.Add(CommonHolder.TransToVector2(value, xml.split1));
                                                
                        break;
                    case "vector3":

                        if (element.vector3List == null)
                        {
                            element.vector3List = new List<Vector3>();
                        }
                        element.vector3List.Add(CommonHolder.TransToVector3(value, xml.split1));

                        break;
                    case "color":

                        if (element.colorList == null)
                        {
                            element.colorList = new List<Color>();
                        }
                        element.colorList.Add(CommonHolder.TransStrToColor(value, xml.split1));

                        break;
                }
                ++j;
            }
            holder.content.Add(element);
        }
        return holder;
    }

    /// <summary>
    /// Builds one display line per configured attribute of the tech, in the fixed order below. An
    /// unknown tech id gives an empty list.
    /// </summary>
    public static List<string> GetTechStr(Int32 techID)
    {
        List<string> resultList = new List<string>();
        TechContent content = HolderManager.m_TechHolder.GetStaticInfo(techID);
        if (content == null)
        {
            return resultList;
        }

        Common.TechAttr(resultList, content.Livevaluemax, eTechAttr.TECH_ATTR_MAXHP_VALUE);
        Common.TechAttr(resultList, content.Jinlivaluemax, eTechAttr.TECH_ATTR_MAXMP_VALUE);
        Common.TechAttr(resultList, content.Attackvaluemax, eTechAttr.TECH_ATTR_ATTACK_VALUE);
        Common.TechAttr(resultList, content.FinalAttackvaluemax, eTechAttr.TECH_ATTR_FINAL_ATTACK_PERCENT);
        Common.TechAttr(resultList, content.Fangyuvalue, eTechAttr.TECH_ATTR_DEFENCE_VALUE);
        Common.TechAttr(resultList, content.FinalFangyuvalue, eTechAttr.TECH_ATTR_FINAL_DEFENCE_PERCENT);
        Common.TechAttr(resultList, content.HitRatevalue, eTechAttr.TECH_ATTR_HITRATE_PERCENT);
        Common.TechAttr(resultList, content.Shanbilvvalue, eTechAttr.TECH_ATTR_DODGE_PERCENT);
        Common.TechAttr(resultList, content.Baojilv, eTechAttr.TECH_ATTR_BINGO_PERCENT);
        Common.TechAttr(resultList, content.Movespeed, eTechAttr.TECH_ATTR_MOVESPEED_PERCENT);
        Common.TechAttr(resultList, content.Shengminghuifu, eTechAttr.TECH_ATTR_HPSECONDRATE_VALUE);
        Common.TechAttr(resultList, content.Jinlihuifu, eTechAttr.TECH_ATTR_MPSECONDRATE_VALUE);
        Common.TechAttr(resultList, content.Baojishanghai, eTechAttr.TECH_ATTR_BINGO_DAMAGE_PERCENT);
        Common.TechAttr(resultList, content.FinalBaojishanghai, eTechAttr.TECH_ATTR_FINALE_BINGO_DAMAGE_PERCENT);
        Common.TechAttr(resultList, content.Shanghaijianmian, eTechAttr.TECH_ATTR_DAMAGE_REDUCE_PERCENT);
        Common.TechAttr(resultList, content.Shanghaizengjia, eTechAttr.TECH_ATTR_DAMAGE_ADD_PERCENT);
        Common.TechAttr(resultList, content.FinalShanghaizengjia, eTechAttr.TECH_ATTR_FINAL_DAMAGE_ADD_PERCENT);
        Common.TechAttr(resultList, content.Xixue, eTechAttr.TECH_ATTR_SUCK_BLOOD_PERCENT);
        Common.TechAttr(resultList, content.Shanghaifantan, eTechAttr.TECH_ATTR_DAMAGE_BACK_PERCENT);
        Common.TechAttr(resultList, content.RegainTime, eTechAttr.TECH_ATTR_CD_REDUCE_PERCENT);
        Common.TechAttr(resultList, content.Strength, eTechAttr.TECH_ATTR_STRENGTH_VALUE);
        Common.TechAttr(resultList, content.Agility, eTechAttr.TECH_ATTR_AGILITY_VALUE);
        Common.TechAttr(resultList, content.Intelligence, eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE);
        Common.TechAttr(resultList, content.Luck, eTechAttr.TECH_ATTR_LUCK_VALUE);
        Common.TechAttr(resultList, content.AttackSpeed, eTechAttr.TECH_ATTR_ATTACKSPEED_PERCENT);
        Common.TechAttr(resultList, content.GetExp, eTechAttr.TECH_ATTR_GETEXP);
        Common.TechAttr(resultList, content.GetGold, eTechAttr.TECH_ATTR_GETGOLD);
        Common.TechAttr(resultList, content.MaxShanbi, eTechAttr.TECH_ATTR_MAX_DODGE_PERCENT);
        Common.TechAttr(resultList, content.MaxBaoji, eTechAttr.TECH_ATTR_MAX_BINGO_PERCENT);
        Common.TechAttr(resultList, content.MaxShanghaijianmian, eTechAttr.TECH_ATTR_MAX_DAMAGE_REDUCE_PERCENT);
        Common.TechAttr(resultList, content.MaxXixue, eTechAttr.TECH_ATTR_MAX_SUCK_BLOOD_PERCENT);
        Common.TechAttr(resultList, content.MaxCD, eTechAttr.TECH_ATTR_MAX_CD_REDUCE_PERCENT);
        Common.TechAttr(resultList, content.MaxMoveSpeed, eTechAttr.TECH_ATTR_MAX_MOVE_SPEED_PERCENT);
        Common.TechAttr(resultList, content.MaxShanghaifantan, eTechAttr.TECH_ATTR_MAX_DAMAGE_BACK_PERCENT);
        Common.TechAttr(resultList, content.MaxAttackSpeed, eTechAttr.TECH_ATTR_MAX_ATTACK_SPEED_PERCENT);
        Common.TechAttr(resultList, content.MaxBookNum, eTechAttr.TECH_ATTR_MAX_BOOK_NUM);

        return resultList;
    }

    /// <summary>
    /// attrList holds a mode and a value. Mode 1 shows the raw value; mode 2 treats the value as
    /// hundredths of a percent. Example: [2, 1550] yields "&lt;label&gt; + 15.5%". Lists shorter
    /// than two entries or any other mode add no line.
    /// </summary>
    public static void TechAttr(List<string> resultList, List<int> attrList, eTechAttr type)
    {
        if (attrList.Count >= 2)
        {
            if (attrList[0] == 1)
            {
                string resultStr = GetAttrString(type);
                // Positive values get an explicit " + "; zero and negative values are shown after
                // a space with their own sign, for example " -30".
                if (attrList[1] > 0)
                {
                    resultStr += " + " + attrList[1];
                }
                else
                {
                    resultStr += " " + attrList[1];
                }
                resultList.Add(resultStr);
            }
            //百分比
            else if (attrList[0] == 2)
            {
                string resultStr = GetAttrString(type);
                if (attrList[1] > 0)
                {
                    resultStr += " + " + attrList[1] / 100f + "%";
                }
                else
                {
                    resultStr += " " + attrList[1] / 100f + "%";
                }
                resultList.Add(resultStr);
            }
        }
    }
    //属性转换string
    public static string GetAttrString(eTechAttr type)
    {
        Int32 guiText = 0;
        switch (type)
        {
            case eTechAttr.TECH_ATTR_MAXHP_VALUE:
            case eTechAttr.TECH_ATTR_MAXHP_PERCENT:
                guiText = 2000051;
                break;
            case eTechAttr.TECH_ATTR_MAXMP_VALUE:
            case eTechAttr.TECH_ATTR_MAXMP_PERCENT:
                guiText = 2000052;
                break;
            case eTechAttr.TECH_ATTR_ATTACK_VALUE:
            case eTechAttr.TECH_ATTR_ATTACK_PERCENT:
            case eTechAttr.TECH_ATTR_FINAL_ATTACK_PERCENT:
                guiText = 2000053;
                break;
            case eTechAttr.TECH_ATTR_DEFENCE_VALUE:
            case eTechAttr.TECH_ATTR_DEFENCE_PERCENT:
            case eTechAttr.TECH_ATTR_FINAL_DEFENCE_PERCENT:
                guiText = 2000054;
                break;
            case eTechAttr.TECH_ATTR_HITRATE_PERCENT:
                guiText = 2000127;
                break;
            case eTechAttr.TECH_ATTR_DODGE_PERCENT:
                guiText = 2000057;
                break;
            case eTechAttr.TECH_ATTR_BINGO_PERCENT:
                guiText = 2000055;
                break;
            case eTechAttr.TECH_ATTR_MOVESPEED_PERCENT:
                guiText = 2000058;
                break;       
            case eTechAttr.TECH_ATTR_HPSECONDRATE_VALUE:
            case eTechAttr.TECH_ATTR_HPSECONDRATE_PERCENT:
                guiText = 2000060;
                break;     
            case eTechAttr.TECH_ATTR_MPSECONDRATE_VALUE:
            case eTechAttr.TECH_ATTR_MPSECONDRATE_PERCENT:
                guiText = 2000061;
                break;     
            case eTechAttr.TECH_ATTR_BINGO_DAMAGE_PERCENT:             
            case eTechAttr.TECH_ATTR_FINALE_BINGO_DAMAGE_PERCENT:
                guiText = 2000056;
                break;
            case eTechAttr.TECH_ATTR_DAMAGE_REDUCE_PERCENT:            
                guiText = 2000062;
                break;
            case eTechAttr.TECH_ATTR_DAMAGE_ADD_PERCENT:
            case eTechAttr.TECH_ATTR_FINAL_DAMAGE_ADD_PERCENT:
                guiText = 2000063;
                break;
            case eTechAttr.TECH_ATTR_SUCK_BLOOD_PERCENT:
                guiText = 2000065;
                break;
            case eTechAttr.TECH_ATTR_DAMAGE_BACK_PERCENT:
                guiText = 2000064;
                break;
            case eTechAttr.TECH_ATTR_CD_REDUCE_PERCENT:
                guiText = 2000066;
                break;       
            case eTechAttr.TECH_ATTR_STRENGTH_VALUE:
            case eTechAttr.TECH_ATTR_STRENGTH_PERCENT:
                guiText = 2000048;
                break;    
            case eTechAttr.TECH_ATTR_AGILITY_VALUE:
            case eTechAttr.TECH_ATTR_AGILITY_PERCENT:
                guiText = 2000049;
                break;    
            case eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE:
            case eTechAttr.TECH_ATTR_INTELLIGENCE_PERCENT:
                guiText = 2000050;
                break;    
            case eTechAttr.TECH_ATTR_LUCK_VALUE:
            case eTechAttr.TECH_ATTR_LUCK_PERCENT:
                guiText = 2000067;
                break;    
            case eTechAttr.TECH_ATTR_ATTACKSPEED_PERCENT:
                guiText = 2000059;
                break;
            case eTechAttr.TECH_ATTR_GETEXP:
                guiText = 2500027;
                break;    
            case eTechAttr.TECH_ATTR_GETGOLD:
                guiText = 2500026;
                break;
            case eTechAttr.TECH_ATTR_MAX_DODGE_PERCENT:
                guiText = 2000128;
                break;
            case eTechAttr.TECH_ATTR_MAX_BINGO_PERCENT:
                guiText = 2000129;
                break;
            case eTechAttr.TECH_ATTR_MAX_DAMAGE_REDUCE_PERCENT:
                guiText = 2000130;
                break;
            case eTechAttr.TECH_ATTR_MAX_SUCK_BLOOD_PERCENT:
                guiText = 2000131;
                break;
            case eTechAttr.TECH_ATTR_MAX_CD_REDUCE_PERCENT:
                guiText = 2000132;
                break;
            case eTechAttr.TECH_ATTR_MAX_MOVE_SPEED_PERCENT:
                guiText = 2000133;
                break;
            case eTechAttr.TECH_ATTR_MAX_DAMAGE_BACK_PERCENT:
                guiText = 2000134;
                break;
            case eTechAttr.TECH_ATTR_MAX_ATTACK_SPEED_PERCENT:
                guiText = 2000135;
                break;
            case eTechAttr.TECH_ATTR_MAX_BOOK_NUM:
                guiText = 2000136;
                break;
        }                
        return Common.GetText(guiText);
    }

    /// <summary>
    /// Formats seconds as hh:mm:ss, zero-padding each part to two digits. Hours are not wrapped at
    /// 24, so 90000 gives "25:00:00". Example: 3725 gives 1 h, 2 m and 5 s, shown as "01:02:05".
    /// </summary>
    public static string TimeToString(Int32 leftTime)
    {
        Int32 h = leftTime / 3600;
        Int32 m = (leftTime % 3600) / 60;
        Int32 s = (leftTime % 3600) % 60;

        string str_h = h >= 10 ? h.ToString() : "0" + h;
        string str_m = m >= 10 ? m.ToString() : "0" + m;
        string str_s = s >= 10 ? s.ToString() : "0" + s;

        string str = str_h + ":" + str_m + ":" + str_s;

        return str;
    }
}
