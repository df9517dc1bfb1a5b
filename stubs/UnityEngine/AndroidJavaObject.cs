// Stand-in for UnityEngine.AndroidJavaObject (Unity's Android Java bridge), together with the game's Java side.
// The only Java object the game reaches is the activity (UnityPlayer.currentActivity), which holds its billing
// plugin. It answers each request the way that plugin does, by UnitySendMessage:
//  - Call("ProductsInfo", ...) answers the store's product list to "AndroidPluginManager".ProductsInfoResult,
//    "ruby20=$0.99 ruby55=$2.99 ... " (space-ended "id=price" tokens, the form IAPManager parses);
//  - Call("InappPurchase", productId) answers "AndroidPluginManager".InappPurchaseResult "Cancel": never paid;
//  - Call("RestoreInAppItem", ...) answers "MainScene".CancelRestoreInAppItem: nothing bought to restore.
//    TEST HOOK: a test may set AndroidJavaObject.NextPurchaseAnswer to have the next purchase answered with that
//    string instead (for example "1=ruby20"), or the next restore answered CompleteRestoreInAppItem with it (a
//    product id, for example "EcoinX2"); it is used once, then cleared. Only test code sets it.
// A message to an object that does not exist is dropped, as Unity does. Other calls are logged and do nothing.
using System.Text;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static string NextPurchaseAnswer;

        internal const string ReceiverObjectName = "AndroidPluginManager";

        // The products of the game's store page (Google Play ids) and their prices.
        private static readonly string[] ProductIds = { "ruby20", "ruby55", "ruby115", "ruby375", "ruby700" };
        private static readonly string[] ProductPrices = { "$0.99", "$2.99", "$5.99", "$17.99", "$29.99" };

        internal readonly string _className;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "ProductsInfo")
            {
                SendProductsInfo();
                return;
            }
            if (methodName == "InappPurchase")
            {
                string answer = NextPurchaseAnswer ?? "Cancel";
                NextPurchaseAnswer = null;
                UnitySendMessage(ReceiverObjectName, "InappPurchaseResult", answer);
                return;
            }
            if (methodName == "RestoreInAppItem")
            {
                string restored = NextPurchaseAnswer;
                NextPurchaseAnswer = null;
                UnitySendMessage("MainScene", restored == null ? "CancelRestoreInAppItem" : "CompleteRestoreInAppItem", restored);
                return;
            }
            Debug.Log("AndroidJavaObject " + _className + "." + methodName + ": no Java side for it here");
        }

        // The answer to the product list request: the store's products and prices.
        private static void SendProductsInfo()
        {
            StringBuilder products = new StringBuilder();
            for (int i = 0; i < ProductIds.Length; i++)
            {
                products.Append(ProductIds[i]).Append('=').Append(ProductPrices[i]).Append(' ');
            }
            UnitySendMessage(ReceiverObjectName, "ProductsInfoResult", products.ToString());
        }

        private static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject receiver = GameObject.Find(objectName);
            if (receiver == null)
            {
                Debug.Log("UnitySendMessage: object " + objectName + " not found, " + methodName + " dropped");
                return;
            }
            receiver.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
        }
    }
}
