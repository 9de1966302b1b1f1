/*
 * Wraps a Java com/razorpay/PaymentData object so that C# reads its user contact and e-mail as
 * properties. Each getter looks up its Java method once, keeps the ID in a static field, calls it
 * through JNI and turns the returned java.lang.String into a C# string.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Razorpay {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.razorpay']/class[@name='PaymentData']"
	[global::Android.Runtime.Register ("com/razorpay/PaymentData", DoNotGenerateAcw=true)]
	public partial class PaymentData : global::Java.Lang.Object {
		/// <summary>
		/// Source of class_ref, the class handle used both for the method lookups and as
		/// ThresholdClass.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/razorpay/PaymentData", typeof (PaymentData));
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Only wraps an existing Java object; transfer says whether the wrapper takes over the
		/// handle's local reference.
		/// </summary>
		protected PaymentData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Zero until UserContact is first read, after which the lookup is not repeated.
		/// </summary>
		static IntPtr id_getUserContact;
		public unsafe string? UserContact {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PaymentData']/method[@name='getUserContact' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getUserContact", "()Ljava/lang/String;", "")]
			get {
				if (id_getUserContact == IntPtr.Zero)
					id_getUserContact = JNIEnv.GetMethodID (class_ref, "getUserContact", "()Ljava/lang/String;");
				// TransferLocalRef because the reference CallObjectMethod returns belongs to this
				// caller, so GetString deletes it after reading; a null Java result gives null.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getUserContact), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getUserEmail;
		public unsafe string? UserEmail {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PaymentData']/method[@name='getUserEmail' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getUserEmail", "()Ljava/lang/String;", "")]
			get {
				if (id_getUserEmail == IntPtr.Zero)
					id_getUserEmail = JNIEnv.GetMethodID (class_ref, "getUserEmail", "()Ljava/lang/String;");
				// Same steps as UserContact, with the ID cached in id_getUserEmail.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getUserEmail), JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
