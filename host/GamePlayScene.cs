// The "GamePlay" scene: the match against the computer, its UI, the tutorial, and the prefabs
// its skills instantiate.
using UnityEngine;

public static partial class Scenes
{
    static void GamePlay()
    {
    }

    static GameObject IcePrefab()
    {
        return new GameObject("Ice");
    }

    static GameObject GoldPrefab()
    {
        return new GameObject("Gold");
    }

    static GameObject FirePrefab()
    {
        return new GameObject("Fire");
    }
}
