/*
 * Holds the Text fields that show the details of one warning entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningData : MonoBehaviour
{
	public Text deptText;
	public Text deviceText;
	public Text placeText;
	public Text dateText;
	public Text taskstatus;
	public Text reasonText;
	public Text NameText;
}
