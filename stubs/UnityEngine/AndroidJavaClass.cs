// Stand-in for UnityEngine.AndroidJavaClass (Unity's Android Java bridge): a Java class's static fields. Only
// com.unity3d.player.UnityPlayer.currentActivity exists (see AndroidJavaObject); other fields are logged and default.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (_className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity"
                && typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            }
            Debug.Log("AndroidJavaClass " + _className + "." + fieldName + ": no such field here");
            return default(FieldType);
        }
    }
}
