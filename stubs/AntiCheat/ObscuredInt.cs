// Stand-in for the anti-cheat library's ObscuredInt: an int kept XOR'd with a random key in memory.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes {
	public struct ObscuredInt {
		static readonly Random keys = new Random();
		int key, hidden;

		ObscuredInt(int value){
			key = keys.Next();
			hidden = value ^ key;
		}

		public static implicit operator ObscuredInt(int value){ return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt o){ return o.hidden ^ o.key; }

		public string ToString(string format){ return ((int)this).ToString(format); }
		public override string ToString(){ return ((int)this).ToString(); }
	}
}
