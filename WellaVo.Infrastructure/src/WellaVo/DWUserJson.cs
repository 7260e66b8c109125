/*
 * Holds an owner with its user and password. Entries compare and hash by owner alone, ignoring
 * case under the current culture.
 */
using System;

namespace WellaVo {
	public class DWUserJson : IEquatable<DWUserJson>
	{
		public string Owner { get; set; }
		public string DWUser { get; set; }
		public string DWPassword { get; set; }
		
		public override int GetHashCode()
		{
			return StringComparer.CurrentCultureIgnoreCase.GetHashCode(Owner);
		}

		public bool Equals(DWUserJson other)
		{
			// If the other side has a null owner, the two are never equal, even when this owner is
			// null too.
			if(other == null || other.Owner == null)
				return false;
			
			return String.Compare(Owner, other.Owner, true) == 0;
		}
	}
}
