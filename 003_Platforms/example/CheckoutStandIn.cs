// Stand-in for the Java side of the Razorpay checkout (the SDK's com.razorpay classes, which this repository does
// not have): Java-side objects in the Mono.Android stand-in's table. CheckoutStandIn implements
// com/razorpay/PluginCheckoutInteractor, records each call made on it with its arguments, and, when the user
// picks an external wallet, calls the merchant's com/razorpay/ExternalWalletListener through JNI as the SDK does.
// As a billing stand-in it never reports a payment as made: processPayment is only recorded, and nothing here
// calls onPaymentSuccess.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace RazorpayExample {

	public sealed class CheckoutStandIn : JavaSideObject {

		// Each call that reached this object, e.g. setDimensions (1080, 1920).
		public readonly List<string> Calls = new List<string> ();

		public CheckoutStandIn () : base ("com/razorpay/CheckoutActivity", "com/razorpay/PluginCheckoutInteractor")
		{
		}

		public override JValue Invoke (string name, string signature, JValue[] args)
		{
			Calls.Add (name + " (" + Arguments (signature, args) + ")");
			switch (name) {
			case "getSdkPlugins":
				return new JValue (JNIEnv.NewString ("[]"));
			case "isUserRegistered":
			case "isUserRegisteredOnUPI":
				return new JValue (false);
			default:
				return default (JValue);
			}
		}

		// The user, with contact and e-mail entered on the checkout form, picks the external wallet walletName:
		// the checkout hands over to the merchant's listener, as onExternalWalletSelected (walletName, paymentData).
		public unsafe void SelectExternalWallet (string walletName, string contact, string email, IntPtr listener)
		{
			IntPtr native_walletName = JNIEnv.NewString (walletName);
			IntPtr paymentData = new PaymentDataStandIn (contact, email).NewLocalRef ();
			IntPtr listenerClass = JNIEnv.GetObjectClass (listener);
			IntPtr onExternalWalletSelected = JNIEnv.GetMethodID (listenerClass, "onExternalWalletSelected", "(Ljava/lang/String;Lcom/razorpay/PaymentData;)V");
			JValue* args = stackalloc JValue [2];
			args [0] = new JValue (native_walletName);
			args [1] = new JValue (paymentData);
			JNIEnv.CallVoidMethod (listener, onExternalWalletSelected, args);
			JNIEnv.DeleteLocalRef (listenerClass);
			JNIEnv.DeleteLocalRef (paymentData);
			JNIEnv.DeleteLocalRef (native_walletName);
		}

		// The arguments as Java has them: PluginCheckoutInteractor's methods take ints and Strings.
		static string Arguments (string signature, JValue[] args)
		{
			var values = new List<string> ();
			for (int i = 1; signature [i] != ')'; i++) {
				if (signature [i] == 'I') {
					values.Add (args [values.Count].I.ToString ());
				} else {
					i = signature.IndexOf (';', i);
					values.Add ("\"" + JNIEnv.GetString (args [values.Count].L, JniHandleOwnership.DoNotTransfer) + "\"");
				}
			}
			return string.Join (", ", values);
		}
	}

	// Stand-in for the SDK's com.razorpay.PaymentData: what the checkout gathered from the user.
	sealed class PaymentDataStandIn : JavaSideObject {

		readonly string contact;
		readonly string email;

		public PaymentDataStandIn (string contact, string email) : base ("com/razorpay/PaymentData")
		{
			this.contact = contact;
			this.email = email;
		}

		public override JValue Invoke (string name, string signature, JValue[] args)
		{
			switch (name + signature) {
			case "getUserContact()Ljava/lang/String;":
				return new JValue (JNIEnv.NewString (contact));
			case "getUserEmail()Ljava/lang/String;":
				return new JValue (JNIEnv.NewString (email));
			default:
				return base.Invoke (name, signature, args);
			}
		}
	}
}
