using UnityEngine;

public static class Utilities {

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
