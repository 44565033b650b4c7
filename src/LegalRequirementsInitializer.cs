/*
 * Creates the LegalPopupConfiguration and loads it during module initialization, storing it in a
 * static that LegalView reads. Success is reported even if creation fails and Configuration stays
 * null, which LegalView treats as a reason not to show the popup.
 */
using Landano.LegalRequirements.Popup;
using Landano.Hardware;
using TelraTia.BelnoTra.Views.Dialogs;
using TelraTia.Initialization.Modules;
using TelraTia.JsonUtilities;
using UnityEngine;

[CreateAssetMenu(fileName = "LegalRequirementsInitializer", menuName = "ScriptableObjects/LegalRequirements/Module Initializer")]
public class LegalRequirementsInitializer : ModuleInitializer
{
	private static LegalPopupConfiguration m_Configuration;

	public static LegalPopupConfiguration Configuration => m_Configuration;

	protected override void InitializeModule()
	{
		m_Configuration = CreateInstance<LegalPopupConfiguration>();
		if (m_Configuration != null)
		{
			m_Configuration.Load();
		}

		OnSuccess();
	}

	protected override bool IsModuleInitialized()
	{
		return true;
	}
}
