/*
 * Loads the pack list once in Initialize. It then answers lookups by pack name or by item ID, and
 * whether a pack costs nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TelraTia.JsonUtilities;
using UnityEngine;

namespace TelraTia.PackDefinitionModule
{
	/// <summary>
	/// The packs read from Resources "Configs/PackDefinition" ({"Packs": [...]}).
	/// </summary>
	public class PackDefinition : Singleton<PackDefinition>
	{
		private const string CONFIG_KEY = "PackDefinition";
		private const string PACKS_KEY = "Packs";

		private readonly List<Pack> m_Packs = new List<Pack>();

		public IList<Pack> Packs
		{
			// This is a read-only view over the live list, not a copy.
			get { return m_Packs.AsReadOnly(); }
		}

		protected override void Initialize()
		{
			JSONFile jsonFile = ScriptableObject.CreateInstance<JSONFile>();
			jsonFile.Initialize(JSONFile.DefaultPathWithKey(CONFIG_KEY));

			// A missing or non-array Packs value leaves the list empty. Entries that are not
			// objects are skipped.
			ArrayList packs = jsonFile.GetObjectValue(PACKS_KEY) as ArrayList;
			if (packs != null)
			{
				foreach (object entry in packs)
				{
					Hashtable values = entry as Hashtable;
					if (values != null)
					{
						m_Packs.Add(new Pack(values));
					}
				}
			}
		}

		public Pack GetPack(string packName)
		{
			// Exact, case-sensitive match; null when no pack has the name.
			return m_Packs.Find(pack => pack.Name == packName);
		}

		/// <summary>
		/// The first pack that holds the item.
		/// </summary>
		public Pack GetPackForItem(string itemId, bool ignoreCase)
		{
			StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			return m_Packs.Find(pack => pack.Items.Exists(item => string.Equals(item, itemId, comparison)));
		}

		public bool IsPackFree(string packName)
		{
			Pack pack = GetPack(packName);
			// An unknown name is not free. A default pack counts as free.
			return pack != null && (pack.IsFree || pack.IsDefaultPack);
		}
	}
}
