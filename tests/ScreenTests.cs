/*
 * Tests the result screen, the worldmap, and presentation components: camera crop, curve
 * following, texture scrolling, pixel fonts, doors and mesh colours. The result tests play the
 * lake level or set Chubby.resultHealth, then Open ResultScreen and read its Text and Image
 * objects. They rely on static results outliving the scene load. The remaining tests build single
 * objects with Scenes.Obj and check their state after a frame or a call.
 */
using System.Linq;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : SceneTest
{
    [Fact]
    public void ResultsShowTheLevelsTimeCrystalsAndEnemiesAndContinueGoesToTheTitle()
    {
        var chubby = Level();
        Engine.Play(1.5f);
        Touch(GameObject.Find("Crystal_1"), chubby);
        Touch(GameObject.Find("Crystal_2"), chubby);
        Find<StompableMiS>("Pinku_Pink").Stomp(chubby.controller);
        MISGameManager.I.LevelFinished();
        string time = Text("TimerText");
        Open("ResultScreen");
        // The result time is the level's timer string with the hundredths shrunk from size 100 to
        // 56. Two crystals and one stomp give "2/24" and "1/1", with grey slashes.
        Assert.Equal(time.Replace("<size=100>", "<size=56>"), Text("Time"));
        Assert.Equal("2<color=#a6a6a6>/</color>24", Text("Crystals"));
        Assert.Equal("1<color=#a6a6a6>/</color>1", Text("Enemies"));
        // Continue returns to the title.
        Find<ResultScreenManager>("ResultScreen").ContinueAction();
        Assert.Equal("TitleScreen", ActiveScene);
    }

    [Theory]
    [InlineData(3, 1, 1)]
    [InlineData(2, 0.5f, 1)]
    [InlineData(1, 0.5f, 0.5f)]
    public void ResultHeartsAreHalfTransparentForLostHealth(int health, float heart1, float heart2)
    {
        // Lost health fades the hearts from Heart1 upward to alpha 0.5. For example, 2 health
        // fades only Heart1, while Heart3 stays at 1 in each case.
        Chubby.resultHealth = health;
        Open("ResultScreen");
        Assert.Equal(new[] { heart1, heart2, 1 }, new[] { "Heart1", "Heart2", "Heart3" }.Select(heart => Find<Image>(heart).color.a));
    }

    [Fact]
    public void WorldmapAddsChubbyAndFadesTheMusicOnLevelCompleteWhileEnabled()
    {
        Open("TitleScreen");
        Engine.Play(1);
        var music = Find<AudioSource>("Music");
        var map = Scenes.Obj("Worldmap");
        var level = map.AddComponent<LevelManager>();
        var worldmap = map.AddComponent<WorldmapManager>();
        worldmap.chubby = Scenes.Obj("Chubby");
        var character = worldmap.chubby.AddComponent<Character>();
        level.FaderID = 3;
        Scenes.Activate();
        // Activation adds the worldmap's Chubby to the level's players.
        Assert.Contains(character, level.Players);
        // LevelStart leaves FaderID and music volume alone.
        CorgiEngineEvent.Trigger(CorgiEngineEventTypes.LevelStart);
        Engine.Play(0.5f);
        Assert.Equal(3, level.FaderID);
        Assert.Equal(1, music.volume);
        // LevelComplete sets FaderID to 0 and fades the music out within 1.3 seconds.
        CorgiEngineEvent.Trigger(CorgiEngineEventTypes.LevelComplete);
        Assert.Equal(0, level.FaderID);
        Engine.Play(1.3f);
        Assert.False(music.isPlaying);
        // Once the worldmap is disabled, LevelComplete no longer touches FaderID.
        worldmap.enabled = false;
        level.FaderID = 3;
        CorgiEngineEvent.Trigger(CorgiEngineEventTypes.LevelComplete);
        Assert.Equal(3, level.FaderID);
    }

    [Fact]
    public void CameraCropKeepsSixteenByNineWithBarsAtTheSidesOrAtTopAndBottom()
    {
        Screen.width = 1920;
        Screen.height = 1080;
        var camera = Scenes.Obj("Camera").AddComponent<Camera>();
        var crop = camera.gameObject.AddComponent<CameraCrop>();
        Scenes.Activate();
        Engine.Frame();
        Assert.Equal(new Rect(0, 0, 1, 1), camera.rect);
        // At 3840 by 1080, a 16:9 view needs 1920 of the width. That leaves a rect half as wide,
        // starting at 0.25, with bars at the sides.
        Screen.width = 3840;
        crop.UpdateCrop();
        Assert.Equal(new Rect(0.25f, 0, 0.5f, 1), camera.rect);
        Screen.width = 1920;
        // At 1920 by 2160 the view needs 1080 of the height, so the bars sit above and below: y
        // 0.25, height 0.5.
        Screen.height = 2160;
        crop.UpdateCrop();
        Assert.Equal(new Rect(0, 0.25f, 1, 0.5f), camera.rect);
    }

    [Fact]
    public void FollowCurveMovesByItsCurvesFromWhereItStarted()
    {
        var follow = Scenes.Obj("Cloud").AddComponent<FollowCurve>();
        follow.transform.localPosition = new Vector3(5, 1, 2);
        follow.xCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 2));
        follow.yCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, -1));
        Scenes.Activate();
        Engine.Play(0.52f);
        // Each expected value is the start plus its curve's midpoint value: x is 5 + 1 = 6 and y
        // is 1 - 0.5 = 0.5. z keeps 2.
        Assert.Equal(6, follow.transform.localPosition.x, 4);
        Assert.Equal(0.5f, follow.transform.localPosition.y, 4);
        Assert.Equal(2, follow.transform.localPosition.z);
    }

    [Fact]
    public void ScrollingTextureScrollsWithTimeAndPixelFontsArePointFiltered()
    {
        var scrolling = Scenes.Obj("Sky").AddComponent<ScrollingTexture>();
        var renderer = scrolling.gameObject.AddComponent<Renderer>();
        scrolling.scrollY = 0.2f;
        var font = new Font { material = new Material { mainTexture = new Texture { filterMode = FilterMode.Bilinear } } };
        Scenes.Obj("Fonts").AddComponent<PixelFontFix>().fonts = new[] { font };
        Scenes.Activate();
        Engine.Play(1);
        // Only scrollY is set to 0.2, yet x moves by 0.1 in one second as well.
        Assert.Equal(0.1f, renderer.material.mainTextureOffset.x, 4);
        Assert.Equal(0.2f, renderer.material.mainTextureOffset.y, 4);
        // The font's texture started as Bilinear, and PixelFontFix switches it to Point.
        Assert.Equal(FilterMode.Point, font.material.mainTexture.filterMode);
    }

    [Fact]
    public void DoorShowsItsDayWithItsAnchorAndTintsItsInnerDoorAsItTurns()
    {
        var door = Scenes.Obj("Door").AddComponent<Door>();
        door.day = 24;
        door.pos = TextAnchor.LowerRight;
        door.color = new Color(1, 0, 0);
        door.txt = Scenes.Obj("Day", door.transform).AddComponent<Text>();
        door.innerDoor = Scenes.Obj("Inner", door.transform);
        var inner = door.innerDoor.AddComponent<SpriteRenderer>();
        Scenes.Activate();
        Engine.Frame();
        Assert.Equal("24", door.txt.text);
        Assert.Equal(TextAnchor.LowerRight, door.txt.alignment);
        // The inner door starts white.
        Assert.Equal(Color.white, inner.color);
        // This rotation is about -60 degrees around y, and it tints the inner door halfway from
        // white to the door's red.
        door.innerDoor.transform.localRotation = new Quaternion(0, -0.5f, 0, 0.866f);
        Engine.Frame();
        Assert.Equal(new Color(1, 0.5f, 0.5f), inner.color);
    }

    [Fact]
    public void MeshColoursAreSetOrMultipliedBelowAnObjectAndAMeshWithoutColoursStaysSo()
    {
        // Builds a mesh with three vertices and no colours, optionally under a parent.
        MeshFilter Leaf(string name, GameObject parent)
        {
            var filter = new GameObject(name).AddComponent<MeshFilter>();
            if (parent != null) filter.transform.SetParent(parent.transform);
            filter.mesh = new Mesh { vertices = new Vector3[3] };
            return filter;
        }
        var tree = new GameObject("Tree");
        var leaf = Leaf("leaf", tree);
        var twig = Leaf("twig", leaf.gameObject);
        // SetMeshColor reaches the leaf and the twig below it: three vertices each, six colours in
        // all.
        tree.SetMeshColor(new Color(0.5f, 1, 1));
        Assert.Equal(Enumerable.Repeat(new Color(0.5f, 1, 1), 6), leaf.mesh.colors.Concat(twig.mesh.colors));
        // AddMeshColor multiplies: (0.5, 1, 1) times (1, 0.5, 1) gives (0.5, 0.5, 1).
        tree.AddMeshColor(new Color(1, 0.5f, 1));
        Assert.Equal(Enumerable.Repeat(new Color(0.5f, 0.5f, 1), 6), leaf.mesh.colors.Concat(twig.mesh.colors));
        var bare = Leaf("bare", null);
        // A mesh that never had colours gets none from AddMeshColor.
        bare.gameObject.AddMeshColor(Color.white);
        Assert.Empty(bare.mesh.colors);
    }
}
