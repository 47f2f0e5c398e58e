// Stands for Mono.Android's Java.Lang.Object and Java.Lang.Enum: a managed peer holding a reference to its Java-side
// object, with one peer per Java object (so enum constants compare by reference). Java.Net, Java.Nio and
// Java.Security exist only because the binding imports them.
using System;
using System.Reflection;
using Android.Interop;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	/// <summary>
	/// An object with no registered peer gets one of the requested type T, built through its
	/// (IntPtr, JniHandleOwnership) constructor; Mono.Android instead picks the most derived bound
	/// type for the object's Java class.
	/// </summary>
	public class Object : IJavaPeerable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Object", typeof (Object));

		protected Object (IntPtr handle, JniHandleOwnership transfer) { SetHandle (handle, transfer); }

		public IntPtr Handle { get; private set; }

		public JniObjectReference PeerReference => new (Handle);

		public virtual JniPeerMembers JniPeerMembers => _members;

		protected virtual IntPtr ThresholdClass => JniPeerMembers.JniPeerType.PeerReference.Handle;

		protected virtual Type ThresholdType => JniPeerMembers.ManagedPeerType;

		protected void SetHandle (IntPtr value, JniHandleOwnership transfer)
		{
			if (value == IntPtr.Zero)
				return;
			var o = Jvm.Deref (value);
			Handle = transfer == JniHandleOwnership.DoNotTransfer ? Jvm.NewRef (o) : value;
			Jvm.AddPeer (o, this);
		}

		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : Object => (T) GetObject (handle, transfer, typeof (T));

		internal static object GetObject (IntPtr handle, JniHandleOwnership transfer, Type type)
		{
			if (handle == IntPtr.Zero)
				return null;
			var peer = Jvm.Peer (Jvm.Deref (handle));
			if (peer == null)
				return Activator.CreateInstance (type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object [] { handle, transfer }, null);
			if (transfer != JniHandleOwnership.DoNotTransfer)
				Jvm.DeleteRef (handle);
			return peer;
		}

		public override string ToString () => Handle == IntPtr.Zero ? base.ToString () : Jvm.Deref (Handle).ToString ();
	}

	public abstract class Enum : Object
	{
		protected Enum (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}
}

namespace Java.Net { internal static class Package { } }

namespace Java.Nio { internal static class Package { } }

namespace Java.Security { internal static class Package { } }
