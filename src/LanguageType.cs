/*
 * Lists the LanguageType values; CN is 0 and so is the default.
 */
using UnityEngine;
public enum LanguageType
{
    CN,
    EN
}
