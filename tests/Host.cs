using System.Linq;
using GSS.AdsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes as the program does; the engine is static, so tests run one
/// at a time.</summary>
static class Host
{
    /// <summary>The menu, reached through the splash with consent saved.</summary>
    public static Menus_Script_Handler Menu(System.Action prefs = null)
    {
        Engine.Reset();
        GSSInAppPurchases.paidIds.Clear();
        Scenes.Register();
        PlayerPrefs.SetInt("privacy", 1);
        prefs?.Invoke();
        SceneManager.LoadScene(0);
        Engine.Step(0.04f);
        return Menus_Script_Handler.msh;
    }

    /// <summary>Level n chosen in the menu: Selected_level saved and scene 2 loaded.</summary>
    public static Gameplay_Script_Handler Level(int n, System.Action prefs = null)
    {
        Menu(prefs);
        PlayerPrefs.SetInt("Selected_level", n);
        SceneManager.LoadScene(2);
        Engine.Step(0.02f);
        return Gameplay_Script_Handler.gsh;
    }

    /// <summary>Delivers OnTriggerEnter or OnTriggerExit as the physics would.</summary>
    public static void Touch(GameObject receiver, GameObject other, bool enter = true) =>
        receiver.SendMessage(enter ? "OnTriggerEnter" : "OnTriggerExit", other.GetComponent<Collider>());

    /// <summary>The object that holds a vehicle's collider.</summary>
    public static GameObject Body(GameObject vehicle) =>
        vehicle.GetComponent<Collider>() ? vehicle : vehicle.transform.Find("Colliders").GetChild(0).gameObject;

    public static GameObject Child(GameObject parent, string path) =>
        path.Split('/').Aggregate(parent.transform, (t, name) => t.Find(name)).gameObject;

    public static int Count(string line) => Engine.log.Count(l => l == line);

    /// <summary>The engine logs what a script throws; none may have been thrown.</summary>
    public static void NoException() => Assert.DoesNotContain(Engine.log, l => l.StartsWith("Exception"));
}

/// <summary>Put on a prefab, it tells the test which copy was made last, as the physics would
/// know the object that touches a trigger.</summary>
class Probe : MonoBehaviour
{
    public static GameObject last;
    void Awake() => last = gameObject;
}
