using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Razorpay {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.razorpay']/interface[@name='PaymentResultListener']"
	[global::Android.Runtime.Register ("com/razorpay/PaymentResultListener", "", "Com.Razorpay.IPaymentResultListenerInvoker")]
	public partial interface IPaymentResultListener : global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PaymentResultListener']/method[@name='onPaymentError' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("onPaymentError", "(ILjava/lang/String;)V", "GetOnPaymentError_ILjava_lang_String_Handler:Com.Razorpay.IPaymentResultListenerInvoker, Razorpay")]
		void OnPaymentError (int p0, string? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PaymentResultListener']/method[@name='onPaymentSuccess' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("onPaymentSuccess", "(Ljava/lang/String;)V", "GetOnPaymentSuccess_Ljava_lang_String_Handler:Com.Razorpay.IPaymentResultListenerInvoker, Razorpay")]
		void OnPaymentSuccess (string? p0);
	}
}
