/*
 * Holds a language value that LanguageController.setLanguage reads.
 */
using UnityEngine;

public class GetLanguageEnum : MonoBehaviour {

    public Language languageState;
}
