using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;

namespace TelraTia.PackDefinitionModule
{
	/// <summary>
	/// A pack of the pack definition: {"Name": "UNLOCK_ALL", "Items": ["BOULDER", ...], "Free": false, "Default": false}.
	/// The store product of a pack has the pack's name.
	/// </summary>
	public class Pack
	{
		private const string NAME_KEY = "Name";
		private const string ITEMS_KEY = "Items";
		private const string FREE_KEY = "Free";
		private const string DEFAULT_KEY = "Default";

		private readonly string m_Name;
		private readonly List<string> m_Items;
		private readonly bool m_IsFree;
		private readonly bool m_IsDefaultPack;

		public Pack(Hashtable values)
		{
			m_Name = values.GetValue(NAME_KEY, string.Empty);
			ArrayList items = values.GetValue<ArrayList>(ITEMS_KEY);
			m_Items = items != null ? items.ToList<string>() : new List<string>();
			m_IsFree = values.GetValue(FREE_KEY, false);
			m_IsDefaultPack = values.GetValue(DEFAULT_KEY, false);
		}

		public string Name
		{
			get { return m_Name; }
		}

		public List<string> Items
		{
			get { return m_Items; }
		}

		public bool IsFree
		{
			get { return m_IsFree; }
		}

		public bool IsDefaultPack
		{
			get { return m_IsDefaultPack; }
		}
	}
}
