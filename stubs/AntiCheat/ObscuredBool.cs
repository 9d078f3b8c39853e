// Stand-in for the anti-cheat library's ObscuredBool: a bool kept XOR'd with a random key in memory.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes {
	public struct ObscuredBool {
		static readonly Random keys = new Random();
		int key, hidden;

		ObscuredBool(bool value){
			key = keys.Next();
			hidden = (value ? 1 : 0) ^ key;
		}

		public static implicit operator ObscuredBool(bool value){ return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool o){ return (o.hidden ^ o.key) != 0; }
	}
}
