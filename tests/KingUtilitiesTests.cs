using System.Text;
using NS_KingUtilities;
using UnityEngine;

public class KingUtilitiesTests
{
    /// <summary>
    /// Both members are private, so the reflection helpers must reach non-public ones. Greet joins
    /// "hi ", the name and count, so after count is set to 5, Greet("K") gives "hi K5".
    /// </summary>
    private class Target
    {
        private int count = 1;

        private string Greet(string name) => "hi " + name + count;
    }

    /// <summary>
    /// Secret is private to the base class, so Reveal on a clone of a Derived returns 7 only if the
    /// base class's own field was copied as well.
    /// </summary>
    private class Base
    {
        private int secret;

        public Base() { }

        public Base(int secret) => this.secret = secret;

        public int Reveal() => secret;
    }

    private class Derived : Base
    {
        public Derived() { }

        public Derived(int secret) : base(secret) { }

        public string Label { get; set; }

        /// <summary>
        /// Doubled and the indexer have no fields of their own; a clone gets their values only
        /// through secret and Label.
        /// </summary>
        public int Doubled => Reveal() * 2;

        public char this[int index] => Label[index];
    }

    private class Settings : ScriptableObject
    {
        public int level;
    }

    [Fact]
    public void StartLoadsTheEmbeddedBaseBundle()
    {
        // StartLog holds only what was written while the two components were added in Host's
        // static constructor, including each Awake.
        Assert.DoesNotContain("Failed To Load", Host.StartLog);
        Assert.NotNull(KingUtilities.BaseAssetBundle);

        // The reference starts as null and is passed by ref; a resource name that does not exist
        // must leave it null and log that name.
        AssetBundle none = null;
        string log = Host.Capture(() => AssetLoader.LoadAssetBundle("KingUtilities.missing", ref none));
        Assert.Null(none);
        Assert.Contains("LoadAssetBundle() Failed To Load: KingUtilities.missing", log);
    }

    [Fact]
    public void LoadAnyAssetGivesANamedAssetOfTheTypeAndLogsAMissingOne()
    {
        AssetBundle bundle = AssetBundle.LoadFromStream(new MemoryStream(Encoding.UTF8.GetBytes("Material skin\nSprite icon")));
        AssetLoader.LoadAnyAsset(out Sprite icon, "icon", bundle);
        Assert.Equal("icon", icon.name);

        Sprite missing = null;
        string log = Host.Capture(() => AssetLoader.LoadAnyAsset(out missing, "hat", bundle));
        Assert.Null(missing);
        Assert.Contains("LoadAsset() Failed To Load: hat", log);
    }

    [Fact]
    public void ReflectionReachesNonPublicMembersAndLogsAMissingName()
    {
        Target target = new Target();
        target.SetFieldValue("count", 5);
        Assert.Equal(5, target.GetFieldValue<int>("count"));
        Assert.Equal("hi K5", target.InvokeMethod<string>("Greet", new object[] { "K" }));

        // These assertions run while the console is redirected: the missing field reads as 0 and
        // the missing method gives null, and each call logs its own line.
        string log = Host.Capture(() =>
        {
            target.SetFieldValue("missing", 1);
            Assert.Equal(0, target.GetFieldValue<int>("missing"));
            Assert.Null(target.InvokeMethod<string>("Missing", null));
        });
        Assert.Contains("Reflection::SetFieldValue() missing field not found.", log);
        Assert.Contains("Reflection::GetFieldValue() missing field not found.", log);
        Assert.Contains("Reflection::InvokeMethod() Missing methodName not found.", log);
    }

    [Fact]
    public void ConversionsKeepFractions()
    {
        // The int arguments must give the same fractional results as the float ones: 50 gives 0.5,
        // 2 gives 200, and 3 minutes gives 180 seconds.
        Assert.Equal(0.5f, Utils.PercentToMult(50f));
        Assert.Equal(0.5f, Utils.PercentToMult(50));
        Assert.Equal(25f, Utils.MultToPercent(0.25f));
        Assert.Equal(200f, Utils.MultToPercent(2));
        Assert.Equal(90f, Utils.MinutesToSeconds(1.5f));
        Assert.Equal(180f, Utils.MinutesToSeconds(3));
    }

    [Fact]
    public void CreateListFromStringSplitsOnCommasOnly()
    {
        // Only commas split the text: the space before b is kept, and the two trailing commas give
        // two empty strings.
        Assert.Equal(new[] { "a", " b", "", "" }, Utils.CreateListFromString("a, b,,"));
        Assert.Equal(new[] { "solo" }, Utils.CreateListFromString("solo"));
    }

    [Fact]
    public void FindTransformRecursivePrefersADirectChildAndSearchesDeeper()
    {
        // Root gets branch and then direct, both named target under it at different depths. The
        // search must return direct, the direct child, although deep was attached first; leaf lies
        // two levels below root.
        GameObject root = new GameObject("root"), branch = new GameObject("branch");
        GameObject deep = new GameObject("target"), direct = new GameObject("target"), leaf = new GameObject("leaf");
        branch.transform.SetParent(root.transform);
        deep.transform.SetParent(branch.transform);
        leaf.transform.SetParent(deep.transform);
        direct.transform.SetParent(root.transform);

        Assert.Same(direct.transform, Utils.FindTransformRecursive(root.transform, "target"));
        Assert.Same(leaf.transform, Utils.FindTransformRecursive(root.transform, "leaf"));
        Assert.Null(Utils.FindTransformRecursive(root.transform, "nowhere"));
    }

    [Fact]
    public void AddElementToArrayAppendsAndLeavesANullArray()
    {
        int[] array = { 1, 2, 3 };
        Utils.AddElementToArray(ref array, 4);
        Assert.Equal(new[] { 1, 2, 3, 4 }, array);

        int[] none = null;
        // A null array is expected to stay null rather than become a one-element array.
        Utils.AddElementToArray(ref none, 4);
        Assert.Null(none);
    }

    [Fact]
    public void CloneObjectCopiesBaseClassPrivateFields()
    {
        // Secret reaches Base only through its constructor, so the clone must be a new object
        // carrying 7 and the same Label.
        Derived source = new Derived(7) { Label = "copy me" };
        Derived clone = Utils.CloneObject(source);
        Assert.NotSame(source, clone);
        Assert.Equal(7, clone.Reveal());
        Assert.Equal("copy me", clone.Label);
    }

    [Fact]
    public void CloneScriptableObjectMakesANewInstanceOfTheSameType()
    {
        Settings source = new Settings { level = 3 };
        Settings clone = Utils.CloneScriptableObject(source);
        Assert.NotSame(source, clone);
        Assert.Equal(3, clone.level);
    }
}
