/*
 * Drives scene loading through the load scene manager and checks both loading screens. One is the
 * cloud screen shown at start and on return to login; the other is the progress bar screen with
 * background, guide prefab and ratio text. FinishLoad does the scripts' share of a load and then
 * waits for loading to stop and the process object to be destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneTests
{
    /// <summary>Plays the scripts' part: once the loading screen has begun, the empty scene is loaded.</summary>
    static void FinishLoad(LoadProcessBase process)
    {
        // Two frames let the loading process begin before the empty scene is requested. The waits
        // then allow 600 frames for loading to end and 60 more for the process to go away.
        Player.RunFrames(2);
        ioo.loadSceneMgr.StartLoadEmptyScene();
        Assert.True(Player.RunUntil(() => !ioo.loadSceneMgr.isLoading, 600));
        // The reference passed in is never reassigned, so this relies on Unity's destroyed-object
        // equality.
        Assert.True(Player.RunUntil(() => process == null, 60));
    }

    [Fact]
    public void StartLoadsTheFirstSceneBehindTheCloudScreen()
    {
        using (var site = new UpdateSite())
        {
            site.Boot();
            UpdateSite.RunToResources();
            var cloud = (SceneCloudProcess)ioo.loadSceneMgr.LoadProcess;
            Animator animator = cloud.transform.Find("Nego_Cloud").GetComponent<Animator>();
            Assert.True(animator.gameObject.activeSelf);
            // The cloud animator must reach Nego_Cloud_idle within 60 frames while isLoading is
            // still true.
            Assert.True(Player.RunUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("Nego_Cloud_idle"), 60));
            Assert.True(ioo.loadSceneMgr.isLoading);

            FinishLoad(cloud);
            Assert.Equal("login", SceneManager.GetActiveScene().name);
            Assert.NotNull(ioo.gameManager);
        }
    }

    [Fact]
    public void SceneLoadsBehindTheProgressBarWithItsBundleThatTheNextLoadUnloads()
    {
        using (var site = new UpdateSite())
        {
            site.Boot();
            UpdateSite.RunToResources();
            FinishLoad(ioo.loadSceneMgr.LoadProcess);

            // Loads town with a background texture path, false, three nulls and a guide prefab
            // path. The bar process shows the texture as the ImgC_Bg sprite and clones the guide
            // under Nego_CelLoadingGuide.
            ioo.loadSceneMgr.StartLoadScene("town", "Assets/UI/res/textures/loading_bg.png", false, null, null, null, "Assets/UI/res/prefab/LoadingGuide.prefab");
            var bar = (SceneBarProcess)ioo.loadSceneMgr.LoadProcess;
            // The bar screen keeps the cloud child but leaves it inactive.
            Assert.False(bar.transform.Find("Nego_Cloud").gameObject.activeSelf);
            Assert.NotNull(bar.transform.Find("Nego_Bars/ImgC_Bg").GetComponent<Image>().sprite);
            Assert.NotNull(bar.transform.Find("Nego_Bars/Nego_CelLoadingGuide/LoadingGuide(Clone)"));
            Text ratio = bar.transform.Find("Nego_Bars/Nego_TipsRatio/TxtC_Ratio").GetComponent<Text>();
            var shown = new List<string>();
            // Records each distinct ratio text at frame end and skips repeats, so the list is the
            // sequence of shown values. The null check covers the Text being destroyed with the
            // screen.
            Player.OnFrameEnd += () => { if (ratio != null && (shown.Count == 0 || shown.Last() != ratio.text)) shown.Add(ratio.text); };

            FinishLoad(bar);
            Assert.Equal("town", SceneManager.GetActiveScene().name);
            // Values before 10% are ignored. From there the bar must show 10%, 90% and 100% in
            // that order and nothing else.
            Assert.Equal(new[] { "10%", "90%", "100%" }, shown.SkipWhile(t => t != "10%"));
            Assert.DoesNotContain(site.Log, l => l.StartsWith("NullReferenceException"));
            Assert.Equal("100%", shown.Last());
            Assert.Contains("town.assetbundle", AssetBundle.GetAllLoadedAssetBundles().Select(b => b.name));

            // Leaving the scene releases its bundle.
            ioo.loadSceneMgr.StartLoadScene("login", null, true, null, null, null, null);
            // With true and no texture, this load brings up the cloud process again, which is
            // waited to idle as at start.
            var cloud = ioo.loadSceneMgr.LoadProcess;
            Animator animator = cloud.transform.Find("Nego_Cloud").GetComponent<Animator>();
            Assert.True(Player.RunUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("Nego_Cloud_idle"), 60));
            FinishLoad(cloud);
            Assert.Equal("login", SceneManager.GetActiveScene().name);
            Assert.DoesNotContain("town.assetbundle", AssetBundle.GetAllLoadedAssetBundles().Select(b => b.name));
        }
    }
}
