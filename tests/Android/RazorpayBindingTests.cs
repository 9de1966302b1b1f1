using Android.Runtime;
using Com.Razorpay;
using RazorpayExample;
using Xunit;

namespace RazorpayBinding.Tests {

	public class RazorpayBindingTests {

		class RecordingWalletListener : Java.Lang.Object, IExternalWalletListener {

			public string WalletName;
			public PaymentData PaymentData;

			public void OnExternalWalletSelected (string p0, PaymentData p1)
			{
				WalletName = p0;
				PaymentData = p1;
			}
		}

		[Fact]
		public void ExternalWalletFromJavaReachesTheListenerWithItsArguments ()
		{
			var listener = new RecordingWalletListener ();

			new CheckoutStandIn ().SelectExternalWallet ("paytm", "9876543210", "customer@example.com", listener.Handle);

			Assert.Equal ("paytm", listener.WalletName);
			Assert.Equal ("9876543210", listener.PaymentData.UserContact);
			Assert.Equal ("customer@example.com", listener.PaymentData.UserEmail);
		}

		[Fact]
		public void InteractorCallsFromCSharpReachTheJavaObjectWithTheirArguments ()
		{
			var checkout = new CheckoutStandIn ();
			var interactor = Java.Lang.Object.GetObject<IPluginCheckoutInteractor> (checkout.NewLocalRef (), JniHandleOwnership.TransferLocalRef);

			interactor.SetDimensions (1080, 1920);
			interactor.CallNativeIntent ("upi://pay?pa=merchant@upi", "com.phonepe.app");

			Assert.Equal (new [] {
				"setDimensions (1080, 1920)",
				"callNativeIntent (\"upi://pay?pa=merchant@upi\", \"com.phonepe.app\")",
			}, checkout.Calls);
		}
	}
}
