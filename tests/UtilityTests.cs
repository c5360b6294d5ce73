/*
 * Checks the utility types without a scene: trajectories and arc segments, a walker moving along a
 * trajectory, name search in transform trees, the vector helper extensions and the PlayerPrefs
 * storage component. Tests that create GameObjects first call Engine.Reset.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class UtilityTests
{
    /// <summary>
    /// Compares by distance, within 1e-4, instead of exact equality, because the positions come
    /// from float arithmetic.
    /// </summary>
    private static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-4f, string.Format("expected {0}, got {1}", expected, actual));
    }

    [Fact]
    public void TrajectoryFromPointsGivesPositionsByLengthAndProgress()
    {
        UTTrajectory path = new UTTrajectory(new List<Vector3> { new Vector3(0, 0, 0), new Vector3(3, 0, 0), new Vector3(3, 4, 0) });
        // Segments of 3, 4 and 5 units give a length of 12, and the third segment starts at offset
        // 3 + 4 = 7.
        path.AddLinear(new Vector3(8, 4, 0));

        Assert.Equal(12f, path.Length, 4);
        Assert.Equal(7f, path.Segments[2].Offset, 4);
        // Length 5 lies 2 units into the second segment, giving (3,2,0). Progress 8/12 is length
        // 8, which lies 1 unit into the third segment, from (3,4,0) to (8,4,0), giving (4,4,0).
        Near(new Vector3(3, 2, 0), path.LerpByLength(5));
        Near(new Vector3(4, 4, 0), path.Lerp(8f / 12));
        // Out-of-range lengths and progress clamp to the ends, and an empty trajectory gives the
        // zero vector.
        Near(new Vector3(0, 0, 0), path.LerpByLength(-1));
        Near(new Vector3(8, 4, 0), path.Lerp(2));
        Near(new Vector3(), new UTTrajectory().Lerp(0.5f));
    }

    [Fact]
    public void ArcSegmentGivesPositionsAlongTheArcAndItsLength()
    {
        float half = (float)System.Math.Sqrt(0.5);
        // The arc is centred at the origin and runs from (1,0,0) to (0,1,0), starting at offset 2
        // along a longer path. That is a quarter of a unit circle, of length pi/2.
        UTTrajectory.ArcSegment quarter = new UTTrajectory.ArcSegment(new Vector3(), new Vector3(1, 0, 0), new Vector3(0, 1, 0), 2);
        Assert.Equal(Mathf.PI / 2, quarter.Length, 4);
        Near(new Vector3(1, 0, 0), quarter.Lerp(0));
        Near(new Vector3(half, half, 0), quarter.Lerp(0.5f));
        Near(new Vector3(0, 1, 0), quarter.Lerp(1));
        // LerpByLength takes a length along the whole path, so 2 + pi/4 minus the offset 2 leaves
        // pi/4: half the arc, the 45 degree point.
        Near(new Vector3(half, half, 0), quarter.LerpByLength(2 + Mathf.PI / 4));

        // Centre (1,1,0) and radius 2 give a quarter circle of length 2 * pi/2 = pi, with its
        // halfway point at 45 degrees.
        UTTrajectory.ArcSegment moved = new UTTrajectory.ArcSegment(new Vector3(1, 1, 0), new Vector3(3, 1, 0), new Vector3(1, 3, 0));
        Assert.Equal(Mathf.PI, moved.Length, 4);
        Near(new Vector3(1 + 2 * half, 1 + 2 * half, 0), moved.Lerp(0.5f));
    }

    [Fact]
    public void WalkerWalksBothWaysAndStopsAtTheEnds()
    {
        UTTrajectory path = new UTTrajectory(new List<Vector3> { new Vector3(0, 0, 0), new Vector3(10, 0, 0) });
        // The walker reaches 2.5 of the 10 units after 0.5 s, so it moves 5 units a second and
        // covers the whole path in the given 2.
        UTTrajectoryWalker walker = new UTTrajectoryWalker(path, 2);

        // A new walker stands still until told to walk.
        walker.Update(1);
        Near(new Vector3(), walker.Position);
        walker.WalkForward();
        walker.Update(0.5f);
        Near(new Vector3(2.5f, 0, 0), walker.Position);
        // Overshooting stops at the path's end, 10, and further updates stay there.
        walker.Update(5);
        Assert.Equal(10f, walker.Path);
        walker.Update(0.5f);
        Near(new Vector3(10, 0, 0), walker.Position);
        walker.WalkBackward();
        walker.Update(0.5f);
        // Stop holds the walker at 7.5 even through a 1 s update. Stop returns the walker, so the
        // calls chain.
        Near(new Vector3(7.5f, 0, 0), walker.Stop().Update(1).Position);
        walker.WalkBackward();
        // Walking back for 9 s clamps at 0, and ToEnd and ToStart jump straight to the ends.
        walker.Update(9);
        Assert.Equal(0f, walker.Path);
        Near(new Vector3(10, 0, 0), walker.ToEnd().Position);
        Near(new Vector3(), walker.ToStart().Position);
    }

    [Fact]
    public void TransformFindsByNameDepthFirst()
    {
        Engine.Reset();
        GameObject root = new GameObject("Root");
        GameObject plain = new GameObject("Item");
        plain.transform.parent = root.transform;
        GameObject deep = new GameObject("Item");
        deep.transform.parent = plain.transform;
        deep.AddComponent<UILabel>();
        GameObject other = new GameObject("Other");
        other.transform.parent = root.transform;

        // FindTraverse ignores case and returns the first Item it meets, the direct child rather
        // than the one beneath it.
        Assert.Same(plain, root.transform.FindTraverse("ITEM"));
        Assert.Same(other, root.transform.FindTraverse("other"));
        Assert.Null(root.transform.FindTraverse("None"));
        // The typed Find matches case exactly and skips Item objects without the component, so it
        // reaches the nested label. With no UIPanel anywhere it gives null.
        Assert.Same(deep.GetComponent<UILabel>(), root.transform.Find<UILabel>("Item"));
        Assert.Null(root.transform.Find<UILabel>("item"));
        Assert.Null(root.transform.Find<UIPanel>("Item"));
    }

    [Fact]
    public void VectorHelpersConvertScaleAddAndDivide()
    {
        Vector3 v = new Vector3(1, 2, 3);
        Vector2 w = new Vector2(4, 9);

        Assert.Equal(new Vector2(1, 2), v.ToVector2());
        // ToVector3 sets z to 1. Add keeps the Vector3's z, and drops it when the result is a
        // Vector2.
        Assert.Equal(new Vector3(4, 9, 1), w.ToVector3());
        Assert.Equal(new Vector2(8, 18), w.Scale(2));
        Assert.Equal(new Vector3(2, 4, 6), v.Scale(2));
        Assert.Equal(new Vector3(5, 11, 3), v.Add(w));
        Assert.Equal(new Vector2(5, 11), w.Add(v));
        Assert.Equal(new Vector2(2, 3), w.Divide(new Vector2(2, 3)));
        // Dividing by a zero component gives infinity rather than an exception.
        Assert.True(float.IsPositiveInfinity(w.Divide(new Vector2(0, 1)).x));
    }

    [Fact]
    public void PlayerPrefsStorageKeepsTypesAndSaves()
    {
        Engine.Reset();
        string folder = Path.Combine(Path.GetTempPath(), "wallgame-tests", System.Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = folder;
        string file = Path.Combine(folder, "PlayerPrefs.json");
        StoragePlayerPrefs storage = new GameObject("Storage").AddComponent<StoragePlayerPrefs>();

        // Each value comes back with its own type, and a missing key gives null.
        storage.SetValue("int", 7);
        storage.SetValue("float", 0.5f);
        storage.SetValue("bool", true);
        storage.SetValue("string", "text");
        Assert.Equal(7, storage.GetValue("int"));
        Assert.Equal(0.5f, storage.GetValue("float"));
        Assert.Equal(true, storage.GetValue("bool"));
        Assert.Equal("text", storage.GetValue("string"));
        Assert.True(storage.HasKey("int"));
        Assert.Null(storage.GetValue("missing"));

        // Pausing writes the file. The loop then deletes it each time and checks that quitting,
        // disabling and destroying each write it again.
        storage.SendMessage("OnApplicationPause", true, SendMessageOptions.RequireReceiver);
        Assert.True(File.Exists(file));
        foreach (string ending in new[] { "quit", "disable", "destroy" })
        {
            File.Delete(file);
            storage.SetValue("int", 8);
            if (ending == "quit") Application.Quit();
            else if (ending == "disable") storage.enabled = false;
            else Object.Destroy(storage.gameObject);
            Assert.True(File.Exists(file), ending);
        }

        // After the storage is destroyed, PlayerPrefs still reads the saved data: the last int, 8,
        // and the bool as the string True.
        Application.persistentDataPath = folder;
        Assert.Equal(8, PlayerPrefs.GetInt("int", 0));
        Assert.Equal("True", PlayerPrefs.GetString("bool", ""));
    }
}
