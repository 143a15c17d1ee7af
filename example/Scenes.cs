using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's part for the game's first scenes: builds the objects that the scenes would hold,
/// with the values that the scenes would set.
/// </summary>
public static class Scenes
{
    /// <summary>The persistent root of the first scene: GameController with its fades and loading
    /// layer, and the MusicPlayer.</summary>
    public static GameController Root(GameController.eGameVersion version, int lastFreeLevelID)
    {
        GameObject root = new GameObject("Game");
        GameController controller = Child(root, "GameController").AddComponent<GameController>();
        controller.GameVersion = version;
        controller.lastFreeLevelID = lastFreeLevelID;
        controller.LoadingLayer = Child(root, "LoadingLayer");
        controller.BlackScreenObject = Sprite(Child(root, "BlackScreen")).gameObject.AddComponent<BlackScreen>();
        controller.BlackScreenGlobalObject = Sprite(Child(root, "BlackScreenGlobal")).gameObject.AddComponent<BlackScreen>();
        Child(root, "MusicPlayer").AddComponent<MusicPlayer>();
        return controller;
    }

    public static void SplashScreen()
    {
        Root(GameController.eGameVersion.InAppPurchase, 109);
        new GameObject("SplashScreen").AddComponent<SplashScreenController>();
    }

    /// <summary>The main menu: every object that MainMenuController's fields name, the holiday button
    /// with its unlocked and locked sprites, and the rate reminder.</summary>
    public static MainMenuController MainMenu()
    {
        MainMenuController menu = new GameObject("MainMenu").AddComponent<MainMenuController>();
        menu.backgroundMusic = "MainMenu";
        GameObject christmas = Child(menu.gameObject, "PlayChristmasButton");
        christmas.AddComponent<SpriteRenderer>();
        christmas.AddComponent<ChristmasButton>().ButtonSprites = new[] { new Sprite { name = "Unlocked" }, new Sprite { name = "Locked" } };
        menu.PlayChristmasButton = christmas.AddComponent<UIButton>();
        Fill(menu);
        Fill(new GameObject("RemindWindow").AddComponent<RemindWindow>()).showDelay = 1f;
        return menu;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    public static OTSprite Sprite(GameObject target) => target.AddComponent<OTSprite>();

    /// <summary>As a scene does for a script: each object field left empty (but those named to skip) gets
    /// a child object of that name holding that component (filled the same way), and each empty string
    /// field is "".</summary>
    public static T Fill<T>(T script, params string[] skip) where T : Component
    {
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object value = field.GetValue(script);
            if (value != null || System.Array.IndexOf(skip, field.Name) >= 0)
                continue;
            if (field.FieldType == typeof(string))
                field.SetValue(script, "");
            else if (field.FieldType == typeof(GameObject))
                field.SetValue(script, Child(script.gameObject, field.Name));
            else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
            {
                Component part = Child(script.gameObject, field.Name).AddComponent(field.FieldType);
                field.SetValue(script, part.GetType().Assembly == typeof(GameController).Assembly ? Fill(part) : part);
            }
        }
        return script;
    }
}
