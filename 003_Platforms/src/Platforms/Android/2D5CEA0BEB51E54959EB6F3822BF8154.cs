namespace Com.Razorpay
{
  [global::Android.Runtime.Register ("mono/com/razorpay/PaymentResultListenerImplementor")]
  internal sealed class IPaymentResultListenerImplementor : global::Java.Lang.Object, global::Com.Razorpay.IPaymentResultListener
  {
    object sender;

    public global::System.EventHandler<global::Com.Razorpay.PaymentErrorEventArgs> OnPaymentErrorHandler;

    public global::System.EventHandler<global::Com.Razorpay.PaymentSuccessEventArgs> OnPaymentSuccessHandler;

    public IPaymentResultListenerImplementor (object sender) : base (
        unchecked ((global::System.IntPtr)(long)global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/razorpay/PaymentResultListenerImplementor", "()V")),
        global::Android.Runtime.JniHandleOwnership.TransferLocalRef)
    {
      global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) (this)).Handle, "()V");
      this.sender = sender;
    }

    public void OnPaymentError (int p0, string p1)
    {
      var __h = OnPaymentErrorHandler;
      if (__h != null)
        __h (sender, new global::Com.Razorpay.PaymentErrorEventArgs (p0, p1));
    }

    public void OnPaymentSuccess (string p0)
    {
      var __h = OnPaymentSuccessHandler;
      if (__h != null)
        __h (sender, new global::Com.Razorpay.PaymentSuccessEventArgs (p0));
    }

    internal static bool __IsEmpty (IPaymentResultListenerImplementor value)
    {
      return
        value.OnPaymentErrorHandler == null &&
        value.OnPaymentSuccessHandler == null;
    }
  }
}
