// Stand-in for the Java side of the Razorpay checkout (the SDK's com.razorpay classes, which this repository does
// not have): Java-side objects in the Mono.Android stand-in's table. CheckoutStandIn implements
// com/razorpay/PluginCheckoutInteractor, records each call made on it with its arguments, and, when the user
// picks an external wallet, calls the merchant's com/razorpay/ExternalWalletListener through JNI as the SDK does.
// As a billing stand-in it never reports a payment as made: processPayment is only recorded, and nothing here
// calls onPaymentSuccess; when the checkout ends, it tells the merchant's com/razorpay/PaymentResultListener that
// the payment was not made, through onPaymentError. It also answers a com/razorpay/RzpJSONCallback with a JSON object.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace RazorpayExample {

	/// <summary>
	/// Java code sees this object as a com/razorpay/CheckoutActivity that implements
	/// com/razorpay/PluginCheckoutInteractor, which is what the binding's instance check for that
	/// interface needs.
	/// </summary>
	public sealed class CheckoutStandIn : JavaSideObject {

		// Each call that reached this object, e.g. setDimensions (1080, 1920).
		public readonly List<string> Calls = new List<string> ();

		public CheckoutStandIn () : base ("com/razorpay/CheckoutActivity", "com/razorpay/PluginCheckoutInteractor")
		{
		}

		public override JValue Invoke (string name, string signature, JValue[] args)
		{
			// The call is recorded before the switch, so every call lands in Calls, including
			// those answered by the default case. The argument refs are read while the caller
			// still holds them.
			Calls.Add (name + " (" + Arguments (signature, args) + ")");
			switch (name) {
			case "getSdkPlugins":
				// This is a new local ref that the caller owns. The binding's SdkPlugins getter
				// reads it with TransferLocalRef, which frees it.
				return new JValue (JNIEnv.NewString ("[]"));
			case "isUserRegistered":
			case "isUserRegisteredOnUPI":
				return new JValue (false);
			default:
				// Void methods, and any other method not listed here, get a zeroed value.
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
			// The local refs are freed only after CallVoidMethod returns, because the listener
			// reads the wallet name and PaymentData during the call.
			JNIEnv.DeleteLocalRef (listenerClass);
			JNIEnv.DeleteLocalRef (paymentData);
			JNIEnv.DeleteLocalRef (native_walletName);
		}

		// The checkout ends with no payment made: the merchant's listener hears onPaymentError (code, description),
		// never onPaymentSuccess.
		public unsafe void End (IntPtr listener)
		{
			IntPtr native_description = JNIEnv.NewString ("Payment cancelled: no payment was made");
			IntPtr listenerClass = JNIEnv.GetObjectClass (listener);
			IntPtr onPaymentError = JNIEnv.GetMethodID (listenerClass, "onPaymentError", "(ILjava/lang/String;)V");
			JValue* args = stackalloc JValue [2];
			args [0] = new JValue (0);
			args [1] = new JValue (native_description);
			JNIEnv.CallVoidMethod (listener, onPaymentError, args);
			JNIEnv.DeleteLocalRef (listenerClass);
			JNIEnv.DeleteLocalRef (native_description);
		}

		// The checkout answers the merchant's com/razorpay/RzpJSONCallback: onResponse (response).
		public unsafe void Respond (IntPtr callback, JSONObjectStandIn response)
		{
			IntPtr native_response = response.NewLocalRef ();
			IntPtr callbackClass = JNIEnv.GetObjectClass (callback);
			IntPtr onResponse = JNIEnv.GetMethodID (callbackClass, "onResponse", "(Lorg/json/JSONObject;)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (native_response);
			JNIEnv.CallVoidMethod (callback, onResponse, args);
			JNIEnv.DeleteLocalRef (callbackClass);
			JNIEnv.DeleteLocalRef (native_response);
		}

		// The arguments as Java has them: PluginCheckoutInteractor's methods take ints and Strings.
		static string Arguments (string signature, JValue[] args)
		{
			var values = new List<string> ();
			// i starts after '('. Every parameter must be an int (I) or an object type (L...;),
			// and an object type's text is skipped up to its ';'. values.Count is the running
			// index into args. For (Ljava/lang/String;I)V with "Choose a payment method" and 0
			// this gives the quoted text followed by 0. For ()V it gives an empty string.
			for (int i = 1; signature [i] != ')'; i++) {
				if (signature [i] == 'I') {
					values.Add (args [values.Count].I.ToString ());
				} else {
					i = signature.IndexOf (';', i);
					// DoNotTransfer leaves the string ref with the caller.
					values.Add ("\"" + JNIEnv.GetString (args [values.Count].L, JniHandleOwnership.DoNotTransfer) + "\"");
				}
			}
			return string.Join (", ", values);
		}
	}

	// Stand-in for an org.json.JSONObject on the Java side.
	public sealed class JSONObjectStandIn : JavaSideObject {

		public JSONObjectStandIn () : base ("org/json/JSONObject")
		{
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
			// The match is on name and signature together, so a method of the same name with
			// another signature falls through to the base.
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
