/*
 * Test driver: starts the game the way the host example does (the ClientMain scene object, frames
 * stepped through the engine stand-in), in a fresh save folder, and taps NGUI elements by sending
 * OnClick to them. Each run loads the game anew, so one test process can start the game many times.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class GameDriver
{
    public const float FRAME = 1f / 30f;

    /// <summary>A new empty save folder for the runs that follow.</summary>
    public static string NewSaveFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        return dir;
    }

    /// <summary>Runs the body in a new save folder as one run of the game (see Fresh).</summary>
    public static void Run(Action body)
    {
        NewSaveFolder();
        Fresh(body);
    }

    /// <summary>Runs the body as a new process would: the engine, the game and this test code are
    /// loaded anew, so every static starts as at a real start; only the save folder stays. The body
    /// must not capture locals (it runs as the same method of the fresh copy).</summary>
    public static void Fresh(Action body)
    {
        MethodInfo method = body.Method;
        if (method.DeclaringType.GetCustomAttribute<CompilerGeneratedAttribute>() != null && body.Target != null
            && method.DeclaringType.GetField("<>9", BindingFlags.Static | BindingFlags.Public) == null)
        {
            throw new ArgumentException("the body must not capture locals");
        }
        Directory.SetCurrentDirectory(RepoRoot());
        FreshContext context = new FreshContext(Path.GetDirectoryName(typeof(GameDriver).Assembly.Location));
        try
        {
            Module module = context.LoadFromAssemblyName(typeof(GameDriver).Assembly.GetName()).ManifestModule;
            MethodBase fresh = module.ResolveMethod(method.MetadataToken);
            object target = null;
            if (!fresh.IsStatic)
            {
                target = fresh.DeclaringType.GetField("<>9", BindingFlags.Static | BindingFlags.Public).GetValue(null);
            }
            fresh.Invoke(target, null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
        }
    }

    private class FreshContext : AssemblyLoadContext
    {
        private readonly string m_dir;

        public FreshContext(string dir) : base(true)
        {
            m_dir = dir;
        }

        protected override Assembly Load(AssemblyName name)
        {
            if (name.Name == "Game" || name.Name == "Stubs" || name.Name == "Game.Tests")
            {
                return LoadFromAssemblyPath(Path.Combine(m_dir, name.Name + ".dll"));
            }
            return null;
        }
    }

    /// <summary>Makes the scene object with ClientMain, set as a build for the channel sdk sets it.</summary>
    public static ClientMain Start(eSDKType sdk = eSDKType.Appstore)
    {
        GameObject scene = new GameObject("ClientMain");
        ClientMain client = scene.AddComponent<ClientMain>();
        client.UseLocalStaticdata = true;
        client.SdkType = sdk;
        return client;
    }

    /// <summary>Starts the game and steps frames until the Login menu is up; where the first start
    /// asks for the language, picks English as a player would.</summary>
    public static ClientMain StartToLogin(eSDKType sdk = eSDKType.Appstore)
    {
        ClientMain client = Start(sdk);
        StepUntil(() => State == eGameState.Login || SingletonObject<ChangeLanguageMediator>.GetInst().IsOpen);
        if (State != eGameState.Login)
        {
            ChooseLanguage("(Button)english");
        }
        Step(5);
        return client;
    }

    /// <summary>Taps a choice of the open language choice, confirms it and waits for Login.</summary>
    public static void ChooseLanguage(string button)
    {
        Step(5);
        Tap("panel_ui_changelanguage", button);
        AnswerMessageBox(true);
        StepUntil(() => State == eGameState.Login);
    }

    /// <summary>From the Login menu through Begin until hero select is open.</summary>
    public static void LoginToHeroSelect()
    {
        Tap("panel_ui_loading", "(Button)begin");
        StepUntil(() => SingletonObject<SelectRoleMediator>.GetInst().IsOpen);
    }

    /// <summary>From the Login menu through Begin (hero select) and Enter on the shown hero to Home.</summary>
    public static void LoginToHome()
    {
        LoginToHeroSelect();
        Tap("panel_ui_selectrole", "(Button)ok");
        StepUntil(() => State == eGameState.Home);
        Step(5);
    }

    /// <summary>From the start to Home (see LoginToHome).</summary>
    public static ClientMain StartToHome(eSDKType sdk = eSDKType.Appstore)
    {
        ClientMain client = StartToLogin(sdk);
        LoginToHome();
        return client;
    }

    public static eGameState State
    {
        get { return (eGameState)typeof(ClientMain).GetField("m_eCurrentState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ClientMain.GetInst()); }
    }

    public static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineHost.Step(FRAME);
        }
    }

    public static void StepUntil(Func<bool> done, int maxFrames = 3000)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (done())
            {
                return;
            }
            EngineHost.Step(FRAME);
        }
        throw new TimeoutException("state not reached in " + maxFrames + " frames");
    }

    /// <summary>The live GameObject of an element of an open panel, e.g. ("panel_ui_home", "(Button)pause").</summary>
    public static GameObject Element(string panel, string path)
    {
        GameObject go = GameObject.Find(panel);
        if (go == null)
        {
            throw new InvalidOperationException("panel not open: " + panel);
        }
        return go.transform.Find(path).gameObject;
    }

    public static void Tap(string panel, string path, int framesAfter = 2)
    {
        Element(panel, path).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Step(framesAfter);
    }

    public static string RepoRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (dir != null && !Directory.Exists(Path.Combine(dir, "Assets", "csv")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        return dir ?? throw new DirectoryNotFoundException("repository root with Assets/csv");
    }

    /// <summary>Steps frames until the save queue (GameDataManager writes one queued value per
    /// frame) is empty, so a restart that follows finds everything.</summary>
    public static void StepUntilSaved()
    {
        System.Collections.IList queue = (System.Collections.IList)typeof(GameDataManager).GetField("m_saveList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        StepUntil(() => queue.Count == 0);
    }

    /// <summary>Walks the hero to a home NPC (as a tap on its name tag does) and steps frames
    /// until its screen is open.</summary>
    public static void WalkToNpc(uint npcID, Func<bool> open, int maxFrames = 3000)
    {
        SingletonObject<NpcUIManager>.GetInst().SetDestPosition(npcID);
        StepUntil(open, maxFrames);
        Step(5);
    }

    /// <summary>The live GameObject of an element of the index-th item of a dynamic grid of an
    /// open panel, e.g. ("panel_ui_shop", "(DynamicComponent)shop", 0, "(Button)buy").</summary>
    public static GameObject GridElement(string panel, string grid, int index, string path)
    {
        return Element(panel, grid).transform.GetChild(index).Find(path).gameObject;
    }

    public static void TapGridElement(string panel, string grid, int index, string path, int framesAfter = 2)
    {
        GridElement(panel, grid, index, path).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Step(framesAfter);
    }

    /// <summary>Waits for the message box (PopFrameMediator) and, once its pop-in has ended (it
    /// takes no taps before), taps OK or Cancel.</summary>
    public static void AnswerMessageBox(bool ok)
    {
        StepUntil(() => SingletonObject<PopFrameMediator>.GetInst().IsOpen, 60);
        Step(15);
        Tap("panel_ui_messagebox", ok ? "(Button)msg_ok" : "(Button)msg_cancel");
    }

    public static string Text(GameObject label)
    {
        return label.GetComponent<UILabel>().text;
    }

    /// <summary>The text of a label of an open panel, e.g. ("panel_ui_shop", "(Label)price").</summary>
    public static string Label(string panel, string path)
    {
        return Text(Element(panel, path));
    }

    /// <summary>The text of a label of the index-th item of a dynamic grid (see GridElement).</summary>
    public static string GridLabel(string panel, string grid, int index, string path)
    {
        return Text(GridElement(panel, grid, index, path));
    }

    /// <summary>The caption (first label) of a button of an open panel.</summary>
    public static string ButtonText(string panel, string path)
    {
        return Element(panel, path).GetComponentInChildren<UILabel>(true).text;
    }

    /// <summary>Taps the index-th slot of a panel's bag grid: rows of "(Toggle)item1" to "(Toggle)item4".</summary>
    public static void TapBagSlot(string panel, int index, int framesAfter = 2)
    {
        TapGridElement(panel, "(DynamicComponent)packitem", index / 4, "(Toggle)item" + (index % 4 + 1), framesAfter);
    }

    /// <summary>Puts a new piece of equipment of the quality in the bag.</summary>
    public static ItemData GiveEquip(int equipID, byte quality)
    {
        ItemData equip = SingletonObject<ItemManager>.GetInst().CreateEquip(quality, equipID, 1);
        SingletonObject<ItemManager>.GetInst().AddItem(equip);
        return equip;
    }

    /// <summary>A seed whose first Random.Range(0, range) falls in [min, max).</summary>
    public static int SeedRolling(int range, int min, int max)
    {
        for (int seed = 1; ; seed++)
        {
            UnityEngine.Random.seed = seed;
            int roll = UnityEngine.Random.Range(0, range);
            if (roll >= min && roll < max)
            {
                return seed;
            }
        }
    }

    /// <summary>A long press: holds the element for the frames, then lets go.</summary>
    public static void Hold(GameObject element, int frames)
    {
        element.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        Step(frames);
        element.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        Step(2);
    }

    /// <summary>The hero's companion out in town, or null.</summary>
    public static CObject Companion()
    {
        return (CObject)typeof(CPlayer).GetField("m_mercenaryObj", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SingletonObject<CPlayer>.GetInst());
    }
}
