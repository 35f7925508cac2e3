using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Small generic helpers.
/// </summary>
public static class Util {
	/// <summary>
	/// State machine over an owner's methods named after the states: for state X the owner may have
	/// X_Init (run on entering), X_Proc (run by Proc) and X_Term (run on leaving), public or private.
	/// Set leaves the current state and enters the new one, which is current before its Init runs, so
	/// an Init may Set again. Get returns the current state as int, -1 before the first Set.
	/// </summary>
	public class Mode<TOwner, TState> where TState : struct {
		private TOwner mOwner;
		private int mCurrent = -1;
		private Dictionary<int, MethodInfo[]> mMethods = new Dictionary<int, MethodInfo[]>();

		public Mode(TOwner owner) {
			mOwner = owner;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			Type t = owner.GetType();
			foreach (TState st in Enum.GetValues(typeof(TState))) {
				string name = st.ToString();
				mMethods[Convert.ToInt32(st)] = new MethodInfo[] {
					t.GetMethod(name + "_Init", flags, null, Type.EmptyTypes, null),
					t.GetMethod(name + "_Proc", flags, null, Type.EmptyTypes, null),
					t.GetMethod(name + "_Term", flags, null, Type.EmptyTypes, null),
				};
			}
		}

		public void Set(TState state) {
			if (mCurrent >= 0) Call(mCurrent, 2);
			mCurrent = Convert.ToInt32(state);
			Call(mCurrent, 0);
		}

		public int Get() {
			return mCurrent;
		}

		public void Proc() {
			if (mCurrent >= 0) Call(mCurrent, 1);
		}

		private void Call(int state, int kind) {
			MethodInfo[] m;
			if (mMethods.TryGetValue(state, out m) && m[kind] != null) {
				m[kind].Invoke(mOwner, null);
			}
		}
	}
}
