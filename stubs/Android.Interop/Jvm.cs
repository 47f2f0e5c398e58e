// Stands for the Java VM behind Mono.Android: the reference table (IntPtr -> Java-side object), the loaded Java
// classes (the stand-ins in stubs/PLUSNative), the managed peer of each Java object and the decoding of JNI arguments.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Interop.PlusNative;
using Java.Interop;

namespace Android.Interop
{
	internal class JavaObject
	{
		public readonly JavaClass Class;
		public object Value;

		public JavaObject (JavaClass cls, object value = null) { Class = cls; Value = value; }

		public override string ToString () => Class.ToString (this);
	}

	// A Java class: a constructor "()V", no statics; subclasses add what their Java class has.
	internal class JavaClass
	{
		public readonly string Name;

		public JavaClass (string name) { Name = name; }

		public virtual object InvokeStatic (string name, string sig, object[] args) => throw new MissingMethodException (Name, name + sig);

		public virtual object GetStatic (string name) => throw new MissingFieldException (Name, name);

		/// <summary>
		/// A class with no constructors of its own accepts only "()V". Any other signature throws
		/// MissingMethodException here, where JNI raises NoSuchMethodError.
		/// </summary>
		public virtual void Construct (JavaObject self, string sig, object[] args)
		{
			if (sig != "()V")
				throw new MissingMethodException (Name, "<init>" + sig);
		}

		public virtual object Invoke (JavaObject self, string name, string sig, object[] args) => throw new MissingMethodException (Name, name + sig);

		public virtual string ToString (JavaObject self) => Name.Replace ('/', '.') + "@" + self.GetHashCode ().ToString ("x");
	}

	// A Java enum: its constants in declaration order; toInt() is the position.
	internal class JavaEnum : JavaClass
	{
		readonly string[] _names;
		readonly JavaObject[] _values;

		public JavaEnum (string name, string constants) : base (name)
		{
			_names = constants.Split (' ');
			_values = _names.Select ((n, i) => new JavaObject (this, i)).ToArray ();
		}

		public JavaObject this [string name] => Array.IndexOf (_names, name) is var i && i >= 0 ? _values [i] : throw new MissingFieldException (Name, name);

		public override object GetStatic (string name) => this [name];

		public override void Construct (JavaObject self, string sig, object[] args) => throw new InvalidOperationException ("InstantiationException: " + Name);

		public override object InvokeStatic (string name, string sig, object[] args) => name switch {
			"values" => _values.Clone (),
			"valueOf" => Array.IndexOf (_names, (string) args [0]) is var i && i >= 0 ? _values [i] : throw new ArgumentException ("IllegalArgumentException: No enum constant " + args [0]),
			"fromInt" => _values.FirstOrDefault (v => (int) v.Value == (int) args [0]),
			_ => base.InvokeStatic (name, sig, args),
		};

		public override object Invoke (JavaObject self, string name, string sig, object[] args) => name == "toInt" ? self.Value : base.Invoke (self, name, sig, args);

		public override string ToString (JavaObject self) => _names [(int) self.Value];
	}

	internal static class Jvm
	{
		static readonly Dictionary<IntPtr, object> _refs = new ();
		static readonly Dictionary<object, Java.Lang.Object> _peers = new (ReferenceEqualityComparer.Instance);
		static readonly Dictionary<string, JavaClass> _classes = ClassPath.Classes.ToDictionary (c => c.Name);
		static long _next;

		public static JavaClass FindClass (string name) => _classes.TryGetValue (name, out var c) ? c : throw new TypeLoadException ("NoClassDefFoundError: " + name);

		public static IntPtr NewRef (object o)
		{
			if (o == null)
				return IntPtr.Zero;
			lock (_refs) {
				// Every reference lives in this one table. Unlike JNI, nothing separates local,
				// global and weak references, and a handle is a counter value rather than an
				// address.
				var h = (IntPtr) (++_next);
				_refs [h] = o;
				return h;
			}
		}

		public static object Deref (IntPtr h)
		{
			if (h == IntPtr.Zero)
				return null;
			lock (_refs)
				return _refs.TryGetValue (h, out var o) ? o : throw new ArgumentException ("JNI ERROR: invalid reference " + h);
		}

		public static void DeleteRef (IntPtr h)
		{
			lock (_refs)
				_refs.Remove (h);
		}

		public static Java.Lang.Object Peer (object o)
		{
			lock (_peers)
				return _peers.TryGetValue (o, out var p) ? p : null;
		}

		public static void AddPeer (object o, Java.Lang.Object peer)
		{
			lock (_peers)
				_peers.TryAdd (o, peer);
		}

		public static (string Name, string Sig) Split (string encodedMember)
		{
			int dot = encodedMember.IndexOf ('.');
			return (encodedMember [..dot], encodedMember [(dot + 1)..]);
		}

		// One value per parameter of the JNI signature "(...)R": primitives as they are, references as the Java-side objects.
		public static unsafe object[] Args (string sig, JniArgumentValue* args)
		{
			var list = new List<object> ();
			for (int p = 1; sig [p] != ')'; p++) {
				var a = args [list.Count];
				char t = sig [p];
				if (t == '[')
					while (sig [++p] == '[') ;
				if (sig [p] == 'L')
					p = sig.IndexOf (';', p);
				list.Add (t switch {
					'Z' => a.z,
					'I' => a.i,
					'D' => a.d,
					'L' or '[' => Deref (a.l),
					_ => throw new NotSupportedException ("JNI type " + t),
				});
			}
			return list.ToArray ();
		}
	}
}
