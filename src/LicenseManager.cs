/*
 * Shows a license panel and its open button as mutually exclusive. It starts closed and closes
 * again whenever the menu opens the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class LicenseManager : MonoBehaviour
{
	[Header("UI")]
	public Text licenseText;

	public Button OpenLicenseButton;

	public GameObject LicensePanel;

	[Multiline]
	public string license = string.Empty;

	private bool isOpen;

	private void Awake()
	{
		ViewLicense(false);
		// The trimmed text replaces the label only if something is left. A blank field keeps the
		// label's own text.
		license = license.Trim();
		if (license.Length > 0 && licenseText)
		{
			licenseText.text = license;
		}
	}

	private void Start()
	{
		if (MenuManager.Instance)
		{
			// Subscribed in Start so MenuManager has already set its instance in Awake.
			MenuManager.Instance.openShopAction += CloseLicense;
		}
	}

	private void CloseLicense()
	{
		ViewLicense(false);
	}

	public void ViewLicense(bool opened)
	{
		isOpen = opened;
		if (OpenLicenseButton)
		{
			OpenLicenseButton.gameObject.SetActive(!isOpen);
		}
		if (LicensePanel)
		{
			LicensePanel.SetActive(isOpen);
		}
	}
}
