/*
 * Lua-facing loading and request calls are driven here through an App built with boot: false and
 * disposed after each test. Scripts go through LuaHelper.LoadLuaString or LoadLuaByLoader.
 * Resources go through ResourceWrapper, which keeps one reference-counted node per path, or
 * through ResourceLoader, which hands back raw payloads for each AssetLoadType. Results that
 * arrive on later frames are awaited with app.RunUntil, and its true result is asserted;
 * ResourceLoader's SynResource callback is instead checked right after the call. The logout test
 * ties CacheManager's cached bundles to LoginUserManager.ClearUserInfo.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ApplicationManager;
using Core;
using Tool;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J20: what Lua scripts call (LuaHelper, ResourceWrapper, ResourceLoader, HttpWrapper).
    /// </summary>
    public class LuaApiTests
    {
        /// <summary>
        /// The script registers an observer under GetNotificationHashCode('hours') before it makes
        /// the request whose success id is 'hours', so the reply reaches that observer; the
        /// observer reads class_left from msg.result and names a new GameObject after it.
        /// </summary>
        [Fact]
        public void ALuaScriptLoadsAPrefabAndMakesARequestWithArgs()
        {
            using (var app = new App(boot: false))
            {
                app.LogIn();
                const string script = @"
local wrapper = CS.ApplicationManager.ResourceWrapper()
wrapper:Load('UI/WarnningWindow', CS.Core.AssetType.GameObject, CS.Core.AssetLoadType.SynResource, function(node)
    node.gameObject.name = 'LoadedByLua'
end)
local notification = CS.Core.Notification.getSingleton()
notification:AddObserver(notification:GetNotificationHashCode('hours'), function(msg)
    CS.UnityEngine.GameObject('Hours left ' .. msg.result:get_Item('class_left'):ToString())
end)
CS.ApplicationManager.HttpWrapper.getSingleton():HttpRequestWithArgs(CS.StringConstant.HeadUrl .. '/api/v1/user/classhour', false, true, 'hours', nil, 'uid:10001', 3)
";
                LuaHelper.getSingleton().LoadLuaString("J20", Encoding.UTF8.GetBytes(script));
                // The Lua load callback renames the instantiated prefab, so finding the new name
                // proves the callback ran with the node.
                Assert.True(app.RunUntil(() => GameObject.Find("LoadedByLua") != null));
                // The object found by the new name carries WarnningWindow, so the callback got the
                // loaded prefab and not some other object.
                Assert.NotNull(GameObject.Find("LoadedByLua").GetComponent<WarnningWindow>());
                // class_left is 0 for the logged-in user, which gives the name 'Hours left 0'.
                Assert.True(app.RunUntil(() => GameObject.Find("Hours left 0") != null));
            }
        }

        /// <summary>
        /// Each Load of a path that is already cached hands back the same node and adds one to
        /// m_ReferenceCount. Each Release takes one off, and the GameObject is destroyed only once
        /// the second release has been made.
        /// </summary>
        [Fact]
        public void AWrapperCountsItsReferencesAndReleasesTheObject()
        {
            using (var app = new App(boot: false))
            {
                var wrapper = new ResourceWrapper();
                SingleResourceNode.GameObjectNode loaded = null;
                wrapper.Load("UI/WarnningWindow", AssetType.GameObject, AssetLoadType.SynResource, node => loaded = node);
                Assert.True(app.RunUntil(() => loaded != null));
                Assert.Equal(ResourceLoadState.LOAD_SUCCESS, loaded.LoadState);
                // Kept so destruction can be checked later; Unity's overloaded == makes a
                // destroyed object compare equal to null.
                var go = loaded.gameObject;
                SingleResourceNode.GameObjectNode again = null;
                wrapper.Load("UI/WarnningWindow", AssetType.GameObject, AssetLoadType.SynResource, node => again = node);
                Assert.Same(loaded, again);
                // Single() also proves that the second load made no second node.
                Assert.Equal(2, wrapper.CacheResourceNodeList.Single().m_ReferenceCount);
                Assert.True(wrapper.Contains(loaded));

                wrapper.Release("UI/WarnningWindow");
                // One of the two releases takes the count from 2 to 1, so the object must still
                // exist.
                Assert.True(go != null);
                wrapper.Release("UI/WarnningWindow");
                // An always-false condition only runs frames until the 0.1 limit, which gives the
                // destroy time to take effect; the false result is ignored.
                app.RunUntil(() => false, 0.1f);
                Assert.Empty(wrapper.CacheResourceNodeList);
                Assert.True(go == null);

                wrapper.Load("UI/WarnningWindow", AssetType.GameObject, AssetLoadType.SynResource, node => loaded = node);
                wrapper.Load("UI/SMSRegisterPage", AssetType.GameObject, AssetLoadType.SynResource, null);
                // The second load still finishes with a null callback; two cached nodes and an
                // empty GetNodeList mean that no load is pending.
                Assert.True(app.RunUntil(() => wrapper.CacheResourceNodeList.Count == 2 && wrapper.GetNodeList.Count == 0));
                wrapper.ReleaseAll();
                Assert.Empty(wrapper.CacheResourceNodeList);
            }
        }

        /// <summary>
        /// ResourceLoader calls a SynResource callback before Load returns and passes the
        /// GameObject itself, because payloads.Single() runs right after the call. A second load of
        /// the same path passes the same instance.
        /// </summary>
        [Fact]
        public void TheLoaderCallsBackOnceWithTheAsset()
        {
            using (var app = new App(boot: false))
            {
                var payloads = new System.Collections.Generic.List<object>();
                ResourceLoader.getSingleton().Load("UI/WarnningWindow", AssetType.GameObject, AssetLoadType.SynResource, payloads.Add);
                Assert.IsType<GameObject>(payloads.Single());
                ResourceLoader.getSingleton().Load("UI/WarnningWindow", AssetType.GameObject, AssetLoadType.SynResource, payloads.Add);
                Assert.Same(payloads[0], payloads[1]);
            }
        }

        /// <summary>
        /// The multi load names a path whose single Load has not yet finished, and every child node
        /// must still end with a GameObject that carries BaseUIForm.
        /// </summary>
        [Fact]
        public void AMultiLoadOfAPathStillWaitingToLoadGetsEveryObject()
        {
            using (var app = new App(boot: false))
            {
                var wrapper = new ResourceWrapper();
                SingleResourceNode.GameObjectNode single = null;
                MultiResourceNode multi = null;
                wrapper.Load("UI/WarnningWindow", AssetType.GameObject, AssetLoadType.SynResource, node => single = node);
                wrapper.LoadMulti(new[] { "UI/WarnningWindow", "UI/SMSRegisterPage" }, new[] { AssetType.GameObject, AssetType.GameObject },
                    new[] { AssetLoadType.SynResource, AssetLoadType.SynResource }, node => multi = node);
                Assert.True(app.RunUntil(() => single != null && multi != null));
                Assert.All(multi.m_ResourceNodes, child => Assert.NotNull(child.m_GameObjectNode.gameObject.GetComponent<BaseUIForm>()));
            }
        }

        /// <summary>
        /// AssetType.Text with AssetLoadType.Local reads the file at the full path and hands its
        /// contents over as node.Text. The Chinese text must survive the round trip;
        /// File.WriteAllText wrote it as UTF-8.
        /// </summary>
        [Fact]
        public void ALocalTextFileLoadsAsItsText()
        {
            using (var app = new App(boot: false))
            {
                Directory.CreateDirectory(app.DataDir);
                string path = Path.Combine(app.DataDir, "note.txt");
                File.WriteAllText(path, "小明的笔记");
                var wrapper = new ResourceWrapper();
                string text = null;
                wrapper.Load(path, AssetType.Text, AssetLoadType.Local, node => text = node.Text);
                Assert.True(app.RunUntil(() => text != null));
                Assert.Equal("小明的笔记", text);
            }
        }

        /// <summary>
        /// The Lua line caches a nil object under 'nothing'. ClearUserInfo must still unload the
        /// real bundle and leave CacheDic empty, so that null entry cannot stop the cleanup.
        /// </summary>
        [Fact]
        public void LoggingOutUnloadsTheCachedBundlesPastANilThatLuaCached()
        {
            using (var app = new App(boot: false))
            {
                LuaHelper.getSingleton().LoadLuaString("J20", Encoding.UTF8.GetBytes("CS.ApplicationManager.CacheManager.getSingleton():AddCacheofObject('nothing', nil)"));
                var bundle = new DataManager.AssetbundleData();
                CacheManager.getSingleton().AddCacheofObject("http://test001.assetcdn.example/AssetBundles/Android/hotfix0611.assetbundle", bundle);
                LoginUserManager.getSingleton().ClearUserInfo();
                Assert.Equal(DataManager.AssetBundleState.Unloaded, bundle.state);
                Assert.Empty(CacheManager.getSingleton().CacheDic);
            }
        }

        [Fact]
        public void LoadsOfAMissingBundleOrFileStillCallBack()
        {
            using (var app = new App(boot: false))
            {
                // The answers are keyed by load type so that each callback's answer can be checked
                // on its own; a Count of 3 means all three called back.
                var answers = new Dictionary<AssetLoadType, object>();
                foreach (var loadType in new[] { AssetLoadType.Local, AssetLoadType.Other, AssetLoadType.AssetBundle })
                {
                    ResourceLoader.getSingleton().Load("Missing", AssetType.GameObject, loadType, x => answers[loadType] = x);
                }
                Assert.True(app.RunUntil(() => answers.Count == 3));
                Assert.Null(answers[AssetLoadType.Local]);
                Assert.Null(answers[AssetLoadType.AssetBundle]);
                // For AssetLoadType.Other the answer is an object[]: item 0 is the data, which is
                // null here, and item 1 is the AssetBundleNode, whose Error is set.
                var other = (object[])answers[AssetLoadType.Other];
                Assert.Null(other[0]);
                Assert.NotNull(((ResourceManager.AssetBundleNode)other[1]).Error);
            }
        }

        /// <summary>
        /// The handle from File.OpenRead stays open for the whole load, and AssetLoadType.Other
        /// must still read the file and return its bytes as answer[0].
        /// </summary>
        [Fact]
        public void AFileOpenForReadingElsewhereStillLoads()
        {
            using (var app = new App(boot: false))
            {
                Directory.CreateDirectory(app.DataDir);
                string path = Path.Combine(app.DataDir, "notes.txt");
                File.WriteAllText(path, "课程笔记");
                using (File.OpenRead(path))
                {
                    object[] answer = null;
                    ResourceLoader.getSingleton().Load(path, AssetType.None, AssetLoadType.Other, x => answer = (object[])x);
                    Assert.True(app.RunUntil(() => answer != null));
                    Assert.Equal(File.ReadAllBytes(path), (byte[])answer[0]);
                }
            }
        }

        /// <summary>
        /// The dispose script is registered as ProbeDispose.lua and is run for the bundle script
        /// Probe.lua. Loading Probe.lua twice runs its body twice and the dispose script once,
        /// before the second run. DisposeLua("Probe") then runs the dispose script again, so 'Probe
        /// unloaded' goes from one object to two.
        /// </summary>
        [Fact]
        public void ABundleScriptLoadedAgainUnloadsItsFormerEnvFirst()
        {
            using (var app = new App(boot: false))
            {
                var lua = LuaHelper.getSingleton();
                lua.SetDisposeStr("ProbeDispose.lua", Encoding.UTF8.GetBytes("CS.UnityEngine.GameObject('Probe unloaded')"));
                var asset = new TextAsset(Encoding.UTF8.GetBytes("CS.UnityEngine.GameObject('Probe loaded')"));
                lua.LoadLuaByLoader("Probe.lua", asset);
                lua.LoadLuaByLoader("Probe.lua", asset);
                Assert.Equal(2, Object.FindObjectsOfType<GameObject>().Count(go => go.name == "Probe loaded"));
                Assert.Single(Object.FindObjectsOfType<GameObject>(), go => go.name == "Probe unloaded");
                lua.DisposeLua("Probe");
                Assert.Equal(2, Object.FindObjectsOfType<GameObject>().Count(go => go.name == "Probe unloaded"));
            }
        }
    }
}
