// Stand-in for the Umeng analytics SDK's GA: game events such as payments. Nothing is recorded or sent.
namespace Umeng
{
    public class GA : Analytics
    {
        public enum PaySource
        {
            支付宝 = 2,
        }

        /// <summary>
        /// Would report a payment of cash through source for coin game currency; nothing is sent.
        /// </summary>
        public static void Pay(double cash, PaySource source, double coin)
        {
            UnityEngine.Debug.Log("Umeng analytics not available; payment event not sent");
        }
    }
}
