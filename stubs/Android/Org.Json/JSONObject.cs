// Stand-in for Mono.Android's binding of org.json.JSONObject: only the type, which the Razorpay binding's
// IRzpJSONCallback.OnResponse takes; none of its members is called.
using System;
using Android.Runtime;

namespace Org.Json {

	[Register ("org/json/JSONObject", DoNotGenerateAcw=true)]
	public class JSONObject : Java.Lang.Object {

		protected JSONObject (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
