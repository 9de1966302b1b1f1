// A short run of the Razorpay binding on the Mono.Android stand-in, both ways through the binding's own code:
//  - C# to Java: the app calls IPluginCheckoutInteractor through the binding's IPluginCheckoutInteractorInvoker,
//    and the calls reach the Java-side checkout stand-in with their arguments;
//  - Java to C#: the checkout stand-in, on an external wallet, calls the app's IExternalWalletListener through
//    the connector its [Register] names (IExternalWalletListenerInvoker's n_OnExternalWalletSelected...); when the
//    checkout ends, it reports to the app's IPaymentResultListener (IPaymentResultListenerInvoker's n_OnPaymentError...).
// No payment is made: the checkout stand-in never reports one as made.
using System;
using Android.Runtime;
using Com.Razorpay;

namespace RazorpayExample {

	// The app's side: what an activity that takes external wallets implements.
	class WalletListener : Java.Lang.Object, IExternalWalletListener {

		public void OnExternalWalletSelected (string walletName, PaymentData paymentData)
		{
			Console.WriteLine ("  app: OnExternalWalletSelected (\"{0}\", PaymentData {{ UserContact = {1}, UserEmail = {2} }})",
					walletName, paymentData.UserContact, paymentData.UserEmail);
		}
	}

	// The app's side: what an activity that takes payments implements.
	class PaymentListener : Java.Lang.Object, IPaymentResultListener {

		public void OnPaymentSuccess (string paymentId)
		{
			Console.WriteLine ("  app: OnPaymentSuccess (\"{0}\")", paymentId);
		}

		public void OnPaymentError (int code, string description)
		{
			Console.WriteLine ("  app: OnPaymentError ({0}, \"{1}\")", code, description);
		}
	}

	static class Program {

		static void Main ()
		{
			var checkout = new CheckoutStandIn ();
			// The ref is read here first, because GetObject below takes it with TransferLocalRef;
			// after that it must not be used or deleted.
			IntPtr checkoutRef = checkout.NewLocalRef ();
			Console.WriteLine ("Java side: {0}, a stand-in of the Razorpay checkout", JNIEnv.GetClassNameFromInstance (checkoutRef));

			Console.WriteLine ();
			Console.WriteLine ("C# -> Java: the app calls IPluginCheckoutInteractor on it");
			// The runtime picks the peer type. The invoker named in IPluginCheckoutInteractor's
			// [Register] covers Java objects that have no managed class of their own.
			var interactor = Java.Lang.Object.GetObject<IPluginCheckoutInteractor> (checkoutRef, JniHandleOwnership.TransferLocalRef);
			Console.WriteLine ("  app: got {0} for it", interactor.GetType ().Name);
			interactor.SetMerchantOptions ("{\"name\":\"Syrovia\",\"amount\":24900,\"currency\":\"INR\",\"external\":{\"wallets\":[\"paytm\"]}}");
			interactor.SetDimensions (1080, 1920);
			interactor.OnLoad ();
			// The checkout answers "[]" here and false to IsUserRegistered, whatever number is
			// passed.
			Console.WriteLine ("  app: SdkPlugins = {0}", interactor.SdkPlugins);
			Console.WriteLine ("  app: IsUserRegistered (\"9876543210\") = {0}", interactor.IsUserRegistered ("9876543210"));
			interactor.Toast ("Choose a payment method", 0);
			Console.WriteLine ("  the checkout received:");
			// There is one entry per call, in call order, e.g. setDimensions (1080, 1920) and
			// toast ("Choose a payment method", 0).
			foreach (string call in checkout.Calls)
				Console.WriteLine ("    " + call);

			Console.WriteLine ();
			Console.WriteLine ("Java -> C#: the user picks the external wallet \"paytm\"; the checkout calls the app's listener");
			var listener = new WalletListener ();
			// Handle is lent, not transferred; the checkout frees only the refs it creates itself.
			checkout.SelectExternalWallet ("paytm", "9876543210", "customer@example.com", listener.Handle);

			Console.WriteLine ();
			Console.WriteLine ("Java -> C#: the checkout ends; it reports the payment as not made to the app's listener");
			// Only onPaymentError reaches the app, with code 0; OnPaymentSuccess never runs here.
			checkout.End (new PaymentListener ().Handle);
		}
	}
}
