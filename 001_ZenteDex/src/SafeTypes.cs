/*
 * Equality comparers let SafeInt, SafeInt64 and SafeFloat act as hash-collection keys by comparing
 * and hashing what Get returns, each sharing one static Instance.
 */
using System.Collections.Generic;

internal class SafeInt_EqualityComparer : IEqualityComparer<SafeInt> {
	static internal readonly SafeInt_EqualityComparer Instance = new SafeInt_EqualityComparer();
	public bool Equals(SafeInt x, SafeInt y) {
		return x.Get() == y.Get();
	}
   	public int GetHashCode(SafeInt x) {
		return x.Get().GetHashCode();
	}
}

internal class SafeInt64_EqualityComparer : IEqualityComparer<SafeInt64> {
	static internal readonly SafeInt64_EqualityComparer Instance = new SafeInt64_EqualityComparer();
	public bool Equals(SafeInt64 x, SafeInt64 y) {
		return x.Get() == y.Get();
	}
   	public int GetHashCode(SafeInt64 x) {
		// The cast keeps the low 32 bits, so values differing only above them share a hash.
		return ((int) x.Get()).GetHashCode();
	}
}

internal class SafeFloat_EqualityComparer : IEqualityComparer<SafeFloat> {
	static internal readonly SafeFloat_EqualityComparer Instance = new SafeFloat_EqualityComparer();
	public bool Equals(SafeFloat x, SafeFloat y) {
		return x.Get() == y.Get();
	}
   	public int GetHashCode(SafeFloat x) {
		// The cast drops the fraction, so 1.2 and 1.7 both hash as 1.
		return ((int) x.Get()).GetHashCode();
	}
}
