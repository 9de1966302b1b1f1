using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Razorpay
{
	[global::Android.Runtime.Register ("com/razorpay/PluginCheckoutInteractor", "", "Com.Razorpay.IPluginCheckoutInteractorInvoker")]
	public interface IPluginCheckoutInteractor : IJavaObject, IDisposable, IJavaPeerable
	{
		string SdkPlugins {
			[global::Android.Runtime.Register ("getSdkPlugins", "()Ljava/lang/String;", "GetGetSdkPluginsHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
			get;
		}

		[global::Android.Runtime.Register ("processPayment", "(Ljava/lang/String;)V", "GetProcessPayment_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void ProcessPayment (string p0);

		[global::Android.Runtime.Register ("verifyGPayResponse", "(Ljava/lang/String;)V", "GetVerifyGPayResponse_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void VerifyGPayResponse (string p0);

		[global::Android.Runtime.Register ("callNativeIntent", "(Ljava/lang/String;Ljava/lang/String;)V", "GetCallNativeIntent_Ljava_lang_String_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void CallNativeIntent (string p0, string p1);

		[global::Android.Runtime.Register ("checkSmsPermission", "()V", "GetCheckSmsPermissionHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void CheckSmsPermission ();

		[global::Android.Runtime.Register ("getPdfString", "(Ljava/lang/String;Ljava/lang/String;)V", "GetGetPdfString_Ljava_lang_String_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void GetPdfString (string p0, string p1);

		[global::Android.Runtime.Register ("invokePopup", "(Ljava/lang/String;)V", "GetInvokePopup_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void InvokePopup (string p0);

		[global::Android.Runtime.Register ("isUserRegistered", "(Ljava/lang/String;)Z", "GetIsUserRegistered_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		bool IsUserRegistered (string p0);

		[global::Android.Runtime.Register ("isUserRegisteredOnUPI", "(Ljava/lang/String;)Z", "GetIsUserRegisteredOnUPI_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		bool IsUserRegisteredOnUPI (string p0);

		[global::Android.Runtime.Register ("onCheckoutBackPress", "()V", "GetOnCheckoutBackPressHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnCheckoutBackPress ();

		[global::Android.Runtime.Register ("onCheckoutRendered", "()V", "GetOnCheckoutRenderedHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnCheckoutRendered ();

		[global::Android.Runtime.Register ("onComplete", "(Ljava/lang/String;)V", "GetOnComplete_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnComplete (string p0);

		[global::Android.Runtime.Register ("onDismiss", "()V", "GetOnDismissHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnDismiss ();

		[global::Android.Runtime.Register ("onDismiss", "(Ljava/lang/String;)V", "GetOnDismiss_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnDismiss (string p0);

		[global::Android.Runtime.Register ("onError", "(Ljava/lang/String;)V", "GetOnError_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnError (string p0);

		[global::Android.Runtime.Register ("onFault", "(Ljava/lang/String;)V", "GetOnFault_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnFault (string p0);

		[global::Android.Runtime.Register ("onLoad", "()V", "GetOnLoadHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnLoad ();

		[global::Android.Runtime.Register ("onSubmit", "(Ljava/lang/String;)V", "GetOnSubmit_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnSubmit (string p0);

		[global::Android.Runtime.Register ("relay", "(Ljava/lang/String;)V", "GetRelay_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void Relay (string p0);

		[global::Android.Runtime.Register ("requestExtraAnalyticsData", "()V", "GetRequestExtraAnalyticsDataHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void RequestExtraAnalyticsData ();

		[global::Android.Runtime.Register ("requestOtpPermission", "()V", "GetRequestOtpPermissionHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void RequestOtpPermission ();

		[global::Android.Runtime.Register ("sendDataToWebView", "(ILjava/lang/String;)V", "GetSendDataToWebView_ILjava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void SendDataToWebView (int p0, string p1);

		[global::Android.Runtime.Register ("setAppToken", "(Ljava/lang/String;)V", "GetSetAppToken_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void SetAppToken (string p0);

		[global::Android.Runtime.Register ("setDeviceToken", "(Ljava/lang/String;)V", "GetSetDeviceToken_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void SetDeviceToken (string p0);

		[global::Android.Runtime.Register ("setDimensions", "(II)V", "GetSetDimensions_IIHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void SetDimensions (int p0, int p1);

		[global::Android.Runtime.Register ("setMerchantOptions", "(Ljava/lang/String;)V", "GetSetMerchantOptions_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void SetMerchantOptions (string p0);

		[global::Android.Runtime.Register ("setPaymentID", "(Ljava/lang/String;)V", "GetSetPaymentID_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void SetPaymentID (string p0);

		[global::Android.Runtime.Register ("showAlertDialog", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetShowAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void ShowAlertDialog (string p0, string p1, string p2);

		[global::Android.Runtime.Register ("toast", "(Ljava/lang/String;I)V", "GetToast_Ljava_lang_String_IHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void Toast (string p0, int p1);
	}
}
