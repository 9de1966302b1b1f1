using Android.Runtime;
using Java.Interop;
using Org.Json;
using System;

namespace Com.Razorpay
{
	[global::Android.Runtime.Register ("com/razorpay/RzpJSONCallback", "", "Com.Razorpay.IRzpJSONCallbackInvoker")]
	public interface IRzpJSONCallback : IJavaObject, IDisposable, IJavaPeerable
	{
		[global::Android.Runtime.Register ("onResponse", "(Lorg/json/JSONObject;)V", "GetOnResponse_Lorg_json_JSONObject_Handler:Com.Razorpay.IRzpJSONCallbackInvoker, Razorpay")]
		void OnResponse (global::Org.Json.JSONObject p0);
	}
}
