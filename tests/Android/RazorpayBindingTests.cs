using Android.Runtime;
using Com.Razorpay;
using Org.Json;
using RazorpayExample;
using Xunit;

namespace RazorpayBinding.Tests {

	public class RazorpayBindingTests {

		/// <summary>
		/// Derives from Java.Lang.Object so that it has a Java peer whose Handle can go to the Java
		/// side; it only keeps the arguments of its last call.
		/// </summary>
		class RecordingWalletListener : Java.Lang.Object, IExternalWalletListener {

			public string WalletName;
			public PaymentData PaymentData;

			public void OnExternalWalletSelected (string p0, PaymentData p1)
			{
				WalletName = p0;
				PaymentData = p1;
			}
		}

		class RecordingPaymentListener : Java.Lang.Object, IPaymentResultListener {

			public string Result;

			public void OnPaymentSuccess (string p0)
			{
				Result = "success " + p0;
			}

			public void OnPaymentError (int p0, string p1)
			{
				Result = "error " + p0 + " " + p1;
			}
		}

		class RecordingJSONCallback : Java.Lang.Object, IRzpJSONCallback {

			public JSONObject Response;

			public void OnResponse (JSONObject p0)
			{
				Response = p0;
			}
		}

		[Fact]
		public void ExternalWalletFromJavaReachesTheListenerWithItsArguments ()
		{
			var listener = new RecordingWalletListener ();

			// Only the listener's raw JNI handle is passed, so the assertions below hold only if
			// the Java call comes back through the binding to this same C# object.
			new CheckoutStandIn ().SelectExternalWallet ("paytm", "9876543210", "customer@example.com", listener.Handle);

			Assert.Equal ("paytm", listener.WalletName);
			Assert.Equal ("9876543210", listener.PaymentData.UserContact);
			Assert.Equal ("customer@example.com", listener.PaymentData.UserEmail);
		}

		[Fact]
		public void CheckoutEndFromJavaReachesThePaymentResultListenerAsNotMade ()
		{
			var listener = new RecordingPaymentListener ();

			new CheckoutStandIn ().End (listener.Handle);

			// Ending the checkout must reach OnPaymentError with code 0 and this message, never
			// OnPaymentSuccess.
			Assert.Equal ("error 0 Payment cancelled: no payment was made", listener.Result);
		}

		[Fact]
		public void ResponseFromJavaReachesTheJSONCallbackWithItsObject ()
		{
			var callback = new RecordingJSONCallback ();
			var response = new JSONObjectStandIn ();

			new CheckoutStandIn ().Respond (callback.Handle, response);

			Assert.Same (Java.Lang.Object.GetObject<JSONObject> (response.NewLocalRef (), JniHandleOwnership.TransferLocalRef), callback.Response);
		}

		[Fact]
		public void InteractorCallsFromCSharpReachTheJavaObjectWithTheirArguments ()
		{
			var checkout = new CheckoutStandIn ();
			// TransferLocalRef gives the new local reference to the wrapper, which then owns it.
			var interactor = Java.Lang.Object.GetObject<IPluginCheckoutInteractor> (checkout.NewLocalRef (), JniHandleOwnership.TransferLocalRef);

			interactor.SetDimensions (1080, 1920);
			interactor.CallNativeIntent ("upi://pay?pa=merchant@upi", "com.phonepe.app");

			// Both calls must arrive in this order, with their arguments as the Java object logs
			// them.
			Assert.Equal (new [] {
				"setDimensions (1080, 1920)",
				"callNativeIntent (\"upi://pay?pa=merchant@upi\", \"com.phonepe.app\")",
			}, checkout.Calls);
		}
	}
}
