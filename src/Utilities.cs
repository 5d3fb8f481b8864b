using UnityEngine;

public static class Utilities {

    public const string MAIN_MENU_SCENE = "MainMenu";

    public static bool IsMainMenu() {
        return Application.loadedLevelName == MAIN_MENU_SCENE;
    }

    /// <summary>
    /// Frees what the last change of items left behind.
    /// </summary>
    public static void Collec() {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// The sight, in screen coordinates: the middle of the screen.
    /// </summary>
    public static Vector2 GetAimPoint() {
        return new Vector2(Screen.width / 2f, Screen.height / 2f);
    }

    public static RoundType GetRounType() {
        return (RoundType)GameMode.instance.GetCurrentMode();
    }

    /// <summary>
    /// The pitch (x) and yaw (y) in degrees that turn the transform's nose to the target.
    /// </summary>
    public static Vector3 GetAngleToTarget(Transform from, Vector3 target) {
        Vector3 direction = from.InverseTransformDirection(target - from.position);
        float pitch = -Mathf.Atan2(direction.y, new Vector2(direction.x, direction.z).magnitude) * Mathf.Rad2Deg;
        float yaw = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
        return new Vector3(pitch, yaw, 0f);
    }

    public static Sprite GetRankIcon(int level) {
        return Resources.Load<Sprite>("RankIco/Rank" + level);
    }

    /// <summary>
    /// Reads the leading digits of a text as a number; anything else ends the number.
    /// </summary>
    public static int IntParseFast(string value) {
        int result = 0;
        foreach(char c in value) {
            if(c < '0' || c > '9') {
                break;
            }
            result = 10 * result + (c - '0');
        }
        return result;
    }
}
