// The build list: scene 0 "Splash", then "GamePlay" and "Menu", and the prefabs that
// Resources.Load asks for.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public static void Register()
    {
        SceneManager.AddScene("Splash", Splash);
        SceneManager.AddScene("GamePlay", GamePlay);
        SceneManager.AddScene("Menu", Menu);
        Resources.Register("Prefabs/Ice", Engine.MakeAsset(IcePrefab));
        Resources.Register("Prefabs/Gold", Engine.MakeAsset(GoldPrefab));
        Resources.Register("Prefabs/Fire", Engine.MakeAsset(FirePrefab));
    }

    /// <summary>
    /// The ItemsManager each scene holds, with the items data and the pack drop rates by tier.
    /// </summary>
    public static ItemsManager Items()
    {
        return Make<ItemsManager>("ItemsManager", null, items =>
        {
            Set(items, "itemsDataSource", Art.Text("Items.json"));
            Set(items, "dropRates", new float[] { 40, 25, 15, 10, 6, 4 });
        });
    }

    static void Splash()
    {
        Items();
        GameObject sound = new GameObject("SoundBoard");
        new GameObject("Music", typeof(AudioSource)).transform.SetParent(sound.transform);
        new GameObject("Effects", typeof(AudioSource)).transform.SetParent(sound.transform);
        SoundBoard board = sound.AddComponent<SoundBoard>();
        board.backgroundSongs = Art.Songs();
        board.soundEffects = Art.Effects();
        new GameObject("MultiLanguage", typeof(MultiLanguage));
        GameObject canvas = Canvas("Canvas");
        Image background = UI<Image>("Background", canvas);
        background.sprite = Art.Sprite("splash");
        Make<SplashScreen>("SplashScreen", canvas, splash => Set(splash, "backgroundImage", background));
    }
}
