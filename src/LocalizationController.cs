/*
 * On Start, picks a language in SmartLocalization's LanguageManager and applies localized text and
 * sprites to the configured button, text and image entries. The language is changed before
 * localizing so that every lookup uses the new language.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LocalizationController : MonoBehaviour
{
	public LocalizationUiButton[] uiButtons;
	public LocalizationUiText[] uiTexts;
	public LocalizationUiImage[] uiImages;
	public string defaultLocale = "en";

	private void Start ()
	{ 
		ChangeLocale ();
		LocalizeElements ();
	}

	public void LocalizeElements ()
	{
		for (int i = 0; i < uiButtons.Length; i++)
		{
			uiButtons[i].Localize ();
		}

		for (int i = 0; i < uiTexts.Length; i++)
		{
			uiTexts[i].Localize ();
		}

		for (int i = 0; i < uiImages.Length; i++)
		{
			uiImages[i].Localize ();
		}
	}

	/// <summary>
	/// A non-empty forceLang takes priority. Otherwise the device culture is used when it is
	/// supported, else defaultLocale.
	/// </summary>
	public void ChangeLocale (string forceLang = null)
	{
		SmartCultureInfo langInfo = LanguageManager.Instance.GetDeviceCultureIfSupported ();
		if (string.IsNullOrEmpty(forceLang))
		{
			if (langInfo != null)
			{
				Debug.Log ("LocalizationController: change language to " + langInfo.languageCode);
				LanguageManager.Instance.ChangeLanguage (langInfo);
			}
			else
			{
				Debug.Log ("LocalizationController: change to default language" + defaultLocale);
				LanguageManager.Instance.ChangeLanguage (defaultLocale);
			}
		}
		else
		{
			Debug.Log ("LocalizationController: force set language to '" + forceLang + "'");
			LanguageManager.Instance.ChangeLanguage (forceLang);
		}
	}
}
