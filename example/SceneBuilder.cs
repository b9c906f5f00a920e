/*
 * Builds scene contents by reflection instead of loading them. Register gives Host one builder for
 * the persistent objects and one per scene. Each builder makes objects through Make, which adds a
 * component and, for game types, calls Fill. Fill walks the component's public fields and asks
 * Part for a blank asset or a new child per field, so building recurses through nested game
 * components. The sizes and hidden tables, keyed by "Type.field", set array lengths and which
 * filled objects start inactive. MakePool turns a mixed list of names and types into the prefabs
 * of a SpawnPool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the scenes: builds the objects that live for the whole run, the main
/// scene and the battle scene. A game component's public fields of component, GameObject, Sprite,
/// Material and AudioClip types, and their arrays, get child objects or blank placeholders.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Only components from this assembly get their fields filled; engine components such as Image
    /// are left as added.
    /// </summary>
    private static readonly Assembly game = typeof(View).Assembly;

    /// <summary>
    /// Array sizes; other arrays are empty.
    /// </summary>
    private static readonly Dictionary<string, int> sizes = new Dictionary<string, int>
    {
        { "DailyTaskPanel.dailyTaskList", 5 },
        { "CasinoView.RewardImageSprites", 2 },
        { "CasinoView.RewardImages", 8 },
        { "CasinoView.RewardTexts", 8 },
        { "IAPShopView.OBJ_FIRSTPURCHASE", 6 },
        { "UI2DManager.UIList", 5 },
        { "AudioManager.musicClips", 3 },
        { "AudioManager.soundClips", 3 },
    };

    /// <summary>
    /// Objects that the scene holds hidden until the code shows them.
    /// </summary>
    private static readonly HashSet<string> hidden = new HashSet<string>
    {
        "GlobalGUI.loadBattle", "GlobalGUI.loadMainMenu", "GlobalGUI.loadUIView", "GlobalGUI.cheatMask",
        "InGameGUI.fightImg", "InGameGUI.koImg", "InGameGUI.winImg", "InGameGUI.loseImg",
    };

    public static void Register()
    {
        Host.Build(BuildPersistent);
        Host.RegisterScene(SceneIndex.MainScene, () =>
        {
            // The string "ShopView" names the IAPShopView prefab that follows it, so one type can
            // appear several times under different prefab names.
            BuildViews(ViewIndex.MenuView, typeof(EmptyView), typeof(MenuView), typeof(SelectModeView), typeof(ArcadeView),
                typeof(PrepareFightView), typeof(IAPShopView), typeof(CasinoView), typeof(CreditView), "ShopView",
                typeof(IAPShopView), "TutorialView", typeof(CreditView), "SettingView", typeof(CreditView));
            Make(typeof(UI2DManager), null);
        });
        Host.RegisterScene(SceneIndex.Battle, BuildBattle);
    }

    private static void BuildPersistent()
    {
        Make(typeof(GlobalGUI), null);
        var dialogs = MakePool("DialogManager", typeof(MessageDialog), typeof(ExitGameDialog), typeof(DailyLoginDialog),
            typeof(BuyZeniDialog), typeof(MessageWithOptionDialog), typeof(BuyDiamondDialog), typeof(BuyStarterPackDialog),
            typeof(YesNoDialog));
        // DialogManager is added after its pool already holds every dialog prefab.
        dialogs.AddComponent<DialogManager>();
        foreach (var type in new[] { typeof(DataManager), typeof(GameManager), typeof(AudioManager), typeof(AdsManager), typeof(TrackingManager), typeof(ShopManager) })
        {
            Make(type, null);
        }
    }

    private static void BuildBattle()
    {
        BuildViews(ViewIndex.EmptyView, typeof(EmptyView), typeof(PauseView), typeof(HelpView), typeof(RewardView));
        Make(typeof(InGameGUI), null);
        // Make returns the component, so the cast gives the filled player and npc fighters to
        // place.
        var manager = (InGameManager) Make(typeof(InGameManager), null);
        // The fighters stand 3 units left and right of the centre.
        manager.player.transform.localPosition = new Vector3(-3f, 0f);
        manager.npc.transform.localPosition = new Vector3(3f, 0f);
        // The camera sits at z -10; CameraFxHandle keeps this z when it moves.
        Make(typeof(CameraFxHandle), null).transform.localPosition = new Vector3(0f, 0f, -10f);
    }

    /// <summary>
    /// ViewManager with its pool; a name before a type names that type's prefab.
    /// </summary>
    private static void BuildViews(ViewIndex first, params object[] views)
    {
        var pool = MakePool("ViewManager", views);
        pool.AddComponent<ViewManager>().currentViewIndex = first;
    }

    private static GameObject MakePool(string poolName, params object[] prefabs)
    {
        var gameObject = new GameObject(poolName);
        var pool = gameObject.AddComponent<SpawnPool>();
        pool.poolName = poolName;
        // A pending name from a string item; it applies to the next type only and is cleared after
        // use.
        string prefabName = null;
        foreach (var item in prefabs)
        {
            var type = item as Type;
            if (type == null)
            {
                prefabName = (string) item;
                continue;
            }
            // Each prefab is a fully filled object with an Image added, passed through Host.Prefab
            // before it goes into the pool.
            var prefab = Make(type, null).gameObject;
            prefab.name = prefabName ?? type.Name;
            prefab.AddComponent<Image>();
            pool.prefabs.Add(Host.Prefab(prefab));
            prefabName = null;
        }
        return gameObject;
    }

    /// <summary>
    /// An object named after the type, or the field it fills, with that component and its fields.
    /// </summary>
    private static Component Make(Type type, Transform parent, string name = null)
    {
        var gameObject = new GameObject(name ?? type.Name);
        gameObject.transform.SetParent(parent);
        // A Button gets an Image first, so it has a graphic.
        if (type == typeof(Button))
        {
            gameObject.AddComponent<Image>();
        }
        // The type is known only at run time, so the generic AddComponent is closed over it by
        // reflection.
        var component = (Component) typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(gameObject, null);
        if (type.Assembly == game)
        {
            Fill(component);
        }
        if (component is BaseDialog)
        {
            // Dialogs get an empty "Content" child.
            new GameObject("Content").transform.SetParent(gameObject.transform);
        }
        return component;
    }

    private static void Fill(Component component)
    {
        // Only public instance fields are filled; private and static ones keep their values.
        foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            var key = component.GetType().Name + "." + field.Name;
            var type = field.FieldType;
            // ArcadeView.characterItem is a prefab to copy from, not a child, so it gets a filled
            // CharacterItem passed through Host.Prefab.
            if (key == "ArcadeView.characterItem")
            {
                field.SetValue(component, Host.Prefab(Make(typeof(CharacterItem), null).gameObject));
            }
            else if (type.IsArray)
            {
                int size;
                // A key missing from sizes leaves size at 0, giving an empty array.
                sizes.TryGetValue(key, out size);
                var array = Array.CreateInstance(type.GetElementType(), size);
                for (int i = 0; i < size; i++)
                {
                    // Elements are named after the field and index, e.g. "RewardImages[0]".
                    array.SetValue(Part(type.GetElementType(), component.transform, field.Name + "[" + i + "]"), i);
                }
                field.SetValue(component, array);
            }
            else if (typeof(IList).IsAssignableFrom(type))
            {
                // Lists start empty.
                field.SetValue(component, Activator.CreateInstance(type));
            }
            else
            {
                var part = Part(type, component.transform, field.Name);
                // Part returns null for unsupported types, which leaves the field's own value.
                if (part != null)
                {
                    field.SetValue(component, part);
                }
                // Hidden objects are deactivated only after being made and filled.
                if (hidden.Contains(key))
                {
                    ((part as GameObject) ?? ((Component) part).gameObject).SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// What fills one field: a blank asset, or a child object.
    /// </summary>
    private static object Part(Type type, Transform parent, string name)
    {
        // Assets are created blank and named after the field, so show prints that name.
        if (type == typeof(Sprite) || type == typeof(Material) || type == typeof(AudioClip))
        {
            var asset = (UnityEngine.Object) Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        if (type == typeof(GameObject) || type == typeof(Transform))
        {
            // A GameObject or Transform field gets a child, a Button when its name starts with
            // "BTN_", else an Image.
            var child = Make(name.StartsWith("BTN_") ? typeof(Button) : typeof(Image), parent, name);
            return type == typeof(GameObject) ? (object) child.gameObject : child.transform;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            // Make fills game components in turn, so nested fields are built recursively.
            var part = Make(type, parent, name);
            var group = part as CanvasGroup;
            if (group != null)
            {
                // The load screens' groups start faded out.
                group.alpha = 0f;
            }
            return part;
        }
        return null;
    }
}
