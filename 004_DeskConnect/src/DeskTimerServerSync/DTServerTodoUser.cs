using System;
using DeskConnect.Helper;

namespace DeskConnect.DeskTimerServerSync
{
	public class DTServerTodoUser : DTServerUser
	{
		public enum RIGHTS 
		{
			ReadAll, ReadWrite, None
		};
		public enum CATEGORIES 
		{
			alle = 0, normal = 1, normalund = 2, normalauser = 3, nur = 4
		};

		private RIGHTS rightsTodo;

		public RIGHTS RightsTodo
		{
			get
			{
				return rightsTodo;
			}
			set
			{
				rightsTodo = value;
			}
		}

        /// <summary>
        /// Returns null for null input or when splitting on '|' does not give exactly four fields.
        /// Only fields 0 and 3 are used: "u1|a|b|ReadWrite" gives Name and Alias "u1" and right
        /// ReadWrite. An unknown right name makes Enum.Parse throw.
        /// </summary>
        public static DTServerTodoUser ParseDeskTimerServerUserStrings(string value)
		{
			if(value == null) 
			{
				return null;
			}
			string[] userargs = value.Split(new char[] {'|'});
			if (userargs == null || userargs.Length != 4) 
			{
				return null;
			}
			DTServerTodoUser user = new DTServerTodoUser();
			user.Name = userargs[0];
			user.Alias = user.Name;
            user.RightsTodo = (RIGHTS)Enum.Parse(typeof(RIGHTS), userargs[3]);
			
			return user;
		}

		public String getRightsAsString(RIGHTS right)
		{
			switch(right)
			{
                case RIGHTS.None:
                    return "-";
                case RIGHTS.ReadAll:
                    return "lesen";
				case RIGHTS.ReadWrite:
					return "lesen und schreiben";
				default:
					return "?";
			}
		}
	}
}
