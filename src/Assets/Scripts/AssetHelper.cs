using UnityEngine;

// WWW urls of the images under StreamingAssets
public static class AssetHelper
{
    public static string GetStreamingAssetPath()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return "jar:file://" + Application.dataPath + "!/assets";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return "file://" + Application.dataPath + "/Raw";
        }

        return "file://" + Application.dataPath + "/StreamingAssets";
    }

    public static string GetStreamingBackgroundPath(string backgroundName)
    {
        return GetStreamingAssetPath() + "/Background/" + backgroundName + ".png";
    }

    public static string GetStreamingWarningPath(string stageName, string warningName)
    {
        return GetStreamingAssetPath() + "/Stage/" + stageName + "/" + warningName + ".png";
    }

    public static string GetStreamingGroundPath(string stageName, string groundName, int no)
    {
        return GetStreamingAssetPath() + "/Stage/" + stageName + "/" + groundName + "_" + no + ".png";
    }
}
