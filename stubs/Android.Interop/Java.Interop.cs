// Stands for Java.Interop: peer members (static calls, static fields, constructors and instance calls by their
// "name.signature" key), object references and JNI argument values, dispatched to the Java-side classes (Jvm.cs).
using System;
using System.Runtime.InteropServices;
using Android.Interop;

namespace Java.Interop
{
	public interface IJavaPeerable
	{
		JniObjectReference PeerReference { get; }
	}

	public readonly struct JniObjectReference
	{
		public JniObjectReference (IntPtr handle) { Handle = handle; }

		public IntPtr Handle { get; }
	}

	public sealed class JniType
	{
		internal JniType (IntPtr handle) { PeerReference = new JniObjectReference (handle); }

		public JniObjectReference PeerReference { get; }
	}

	[StructLayout (LayoutKind.Explicit)]
	public struct JniArgumentValue
	{
		/// <summary>
		/// Only four kinds of value exist here; JNI's jvalue union also has byte, char, short, long
		/// and float members.
		/// </summary>
		[FieldOffset (0)] internal bool z;
		[FieldOffset (0)] internal int i;
		[FieldOffset (0)] internal double d;
		[FieldOffset (0)] internal IntPtr l;

		public JniArgumentValue (bool value) : this () { z = value; }

		public JniArgumentValue (int value) : this () { i = value; }

		public JniArgumentValue (double value) : this () { d = value; }

		public JniArgumentValue (IntPtr value) : this () { l = value; }
	}

	public class JniPeerMembers
	{
		readonly string _name;
		JavaClass _class;
		JniType _type;

		public JniPeerMembers (string jniPeerTypeName, Type managedPeerType)
		{
			_name = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
			StaticMethods = new JniStaticMethods (this);
			StaticFields = new JniStaticFields (this);
			InstanceMethods = new JniInstanceMethods (this);
		}

		internal JavaClass Class => _class ??= Jvm.FindClass (_name);

		public JniType JniPeerType => _type ??= new JniType (Jvm.NewRef (Class));

		public Type ManagedPeerType { get; }

		public JniStaticMethods StaticMethods { get; }

		public JniStaticFields StaticFields { get; }

		public JniInstanceMethods InstanceMethods { get; }

		public sealed class JniStaticMethods
		{
			readonly JniPeerMembers _members;

			internal JniStaticMethods (JniPeerMembers members) { _members = members; }

			public unsafe JniObjectReference InvokeObjectMethod (string encodedMember, JniArgumentValue* parameters) => new (Jvm.NewRef (Invoke (encodedMember, parameters)));

			public unsafe bool InvokeBooleanMethod (string encodedMember, JniArgumentValue* parameters) => (bool) Invoke (encodedMember, parameters);

			unsafe object Invoke (string encodedMember, JniArgumentValue* parameters)
			{
				var (name, sig) = Jvm.Split (encodedMember);
				return _members.Class.InvokeStatic (name, sig, Jvm.Args (sig, parameters));
			}
		}

		public sealed class JniStaticFields
		{
			readonly JniPeerMembers _members;

			internal JniStaticFields (JniPeerMembers members) { _members = members; }

			/// <summary>
			/// The type after the dot is dropped and the field is found by name alone, whereas JNI
			/// looks up a static field by both its name and its type signature.
			/// </summary>
			public JniObjectReference GetObjectValue (string encodedMember) => new (Jvm.NewRef (_members.Class.GetStatic (Jvm.Split (encodedMember).Name)));
		}

		public sealed class JniInstanceMethods
		{
			readonly JniPeerMembers _members;

			internal JniInstanceMethods (JniPeerMembers members) { _members = members; }

			public unsafe JniObjectReference StartCreateInstance (string constructorSignature, Type declaringType, JniArgumentValue* parameters) => new (Jvm.NewRef (new JavaObject (_members.Class)));

			public unsafe void FinishCreateInstance (string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
			{
				var o = (JavaObject) Jvm.Deref (self.PeerReference.Handle);
				o.Class.Construct (o, constructorSignature, Jvm.Args (constructorSignature, parameters));
			}

			public unsafe int InvokeAbstractInt32Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (int) Invoke (encodedMember, self, parameters);

			public unsafe int InvokeVirtualInt32Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (int) Invoke (encodedMember, self, parameters);

			public unsafe double InvokeVirtualDoubleMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (double) Invoke (encodedMember, self, parameters);

			public unsafe JniObjectReference InvokeVirtualObjectMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => new (Jvm.NewRef (Invoke (encodedMember, self, parameters)));

			public unsafe void InvokeVirtualVoidMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Invoke (encodedMember, self, parameters);

			unsafe object Invoke (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			{
				var (name, sig) = Jvm.Split (encodedMember);
				var o = (JavaObject) Jvm.Deref (self.PeerReference.Handle);
				return o.Class.Invoke (o, name, sig, Jvm.Args (sig, parameters));
			}
		}
	}
}
