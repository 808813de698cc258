/*
 * Runs a panel that switches between income and less views, a building (park, A or B) and a floor,
 * refilling its three figures and monthly graph with random numbers after each choice. Start
 * collects the floor toggles from FloorNumberParent, wires every toggle, and finally pushes the
 * first building toggle through OnClickBuildingTypeToggle to set the first title and data. The
 * shared fields CurrentDataType and CurrentBuildingType decide which title a floor selection
 * produces, and NumberToChinese turns the floor index into Chinese numerals for it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using X.UI;
using X.Tools;

public class LessPanel : UIBase
{
	public Toggle[] DataTypeToggles;
	public Toggle[] BuildingTypeToggles;
	public Text PriceData;
	public Text AccountsData;
	public Text ReceivedData;
	public WMG_Axis_Graph LessLineGraph;
	public Toggle FloorToggle;
	public DOTweenAnimation FloorAnimation;
	public GameObject FloorNumberParent;
	Toggle[] FloorNumberToggles;
	public Text TitleText;
	public GameObject[] IncomePanels;
	public GameObject[] TotalLessPanels;


	enum DataType
	{
		income,
		less
	}

	enum BuildingType
	{
		Park,
		A,
		B
	}

	DataType CurrentDataType;
	BuildingType CurrentBuildingType;

	private float[] MonthIncomeData = new float[12];


	// Use this for initialization
	void Start()
	{
		// The floor toggles are found at runtime among the children; index 0 is the whole-building
		// entry and index k stands for floor k.
		FloorNumberToggles = FloorNumberParent.GetComponentsInChildren<Toggle>();
		LessLineGraph.Init();
		for (int i = 0; i < DataTypeToggles.Length; i++)
		{
			var toggle = DataTypeToggles[i];
			toggle.onValueChanged.AddListener((bool isOn) =>
			{

				if (isOn)
				{

					switch (toggle.name)
					{
						case "IncomeToggle":
							CurrentDataType = DataType.income;
							// This loop indexes TotalLessPanels with IncomePanels' length, and the
							// one below does the reverse, so both arrays need the same length.
							for (int i = 0; i < IncomePanels.Length; i++)
							{
								IncomePanels[i].SetActive(true);
								TotalLessPanels[i].SetActive(false);
							}
							break;
						case "LessToggle":
							CurrentDataType = DataType.less;
							for (int i = 0; i < TotalLessPanels.Length; i++)
							{
								TotalLessPanels[i].SetActive(true);
								IncomePanels[i].SetActive(false);
							}
							break;
					}
					// Setting the first floor toggle raises its listener only if it was off; the
					// floor list is closed and new figures drawn either way.
					FloorNumberToggles[0].isOn = true;
					FloorAnimation.DOPlayBackwards();
					RandomData();

				}
			});
		}

		for (int i = 0; i < BuildingTypeToggles.Length; i++)
		{
			var toggle = BuildingTypeToggles[i];
			toggle.onValueChanged.AddListener((bool isOn) =>
			{
				OnClickBuildingTypeToggle(isOn, toggle);
			});
		}

		FloorToggle.onValueChanged.AddListener((bool isOn) =>
		{
			if (isOn)
			{
				FloorAnimation.DOPlayForward();
			}
			else
			{
				FloorAnimation.DOPlayBackwards();
			}
		});

		for (int i = 0; i < FloorNumberToggles.Length; i++)
		{
			var toggle = FloorNumberToggles[i];
			toggle.onValueChanged.AddListener((bool isOn) =>
			{
				if (isOn)
				{
					// The index follows the child order under FloorNumberParent. For example, the
					// fourth toggle in building A gives k = 3 and the title A楼三层.
					int k = Array.IndexOf(FloorNumberToggles, toggle);
					if (k == 0)
					{
						switch (CurrentBuildingType)
						{
							case BuildingType.Park:
								TitleText.text = "园区总概况";
								break;
							case BuildingType.A:
								TitleText.text = "A楼总概况";
								break;
							case BuildingType.B:
								TitleText.text = "B楼总概况";
								break;
							default:
								break;
						}

					}
					else
					{
						// The park adds no prefix, so its floor titles are just the numeral and 层.
						string s = string.Empty;

						switch (CurrentBuildingType)
						{
							case BuildingType.Park:
								break;
							case BuildingType.A:
								s = "A楼";
								break;
							case BuildingType.B:
								s = "B楼";
								break;
							default:
								break;
						}
						TitleText.text = s + NumberToChinese(k) + "层";
					}
					RandomData();

				}
			});
		}

		// Called directly rather than through the toggle event, so the first state is applied even
		// when the first toggle is already on and would not fire.
		OnClickBuildingTypeToggle(true, BuildingTypeToggles[0]);
	}

	/// <summary>
	///数字转大写
	/// </summary>
	/// <param name="number"></param>
	/// <returns></returns>
	public string NumberToChinese(int number)
	{
		/*
         * 思路：
            通过把传进来的int数值分级判断，最后拼接字符串，从最高位到最低位；【"一千二百五十三":1*1000+2*100+5*10+3】
         */

		//转换开始
		string numStr = string.Empty;
		// The first digit gives a numeral and the length gives its unit, then the rest is
		// converted recursively. For example 12: 一, length 2 adds 十, rest 2 gives 二, result 一十二. A
		// zero rest stops, so 10 gives 一十; a leading 0 falls to default and gives 零; lengths 6 and
		// 7 reuse 十 and 百, and longer numbers add no unit.
		string _number = number.ToString();
		//判断最高位
		switch (_number.Substring(0, 1))
		{
			default:
				numStr += "零";
				break;
			case "1":
				numStr += "一";
				break;
			case "2":
				numStr += "二";
				break;
			case "3":
				numStr += "三";
				break;
			case "4":
				numStr += "四";
				break;
			case "5":
				numStr += "五";
				break;
			case "6":
				numStr += "六";
				break;
			case "7":
				numStr += "七";
				break;
			case "8":
				numStr += "八";
				break;
			case "9":
				numStr += "九";
				break;
		}
		//分级判断
		if (_number.Length > 1)
		{
			//判断级别
			switch (_number.Length)
			{
				case 2:
				case 6:
					numStr += "十";
					break;
				case 3:
				case 7:
					numStr += "百";
					break;
				case 4:
					numStr += "千";
					break;
				case 5:
					numStr += "万";
					break;
				default:
					numStr += string.Empty;
					break;
			}

			//处理剩余字符串
			int rest = int.Parse(_number.Substring(1, _number.Length - 1));
			if (rest != 0)
				numStr += NumberToChinese(rest);
		}

		return numStr;
	}
	private void OnClickBuildingTypeToggle(bool isOn, Toggle toggle)
	{
		if (isOn)
		{

			switch (toggle.name)
			{
				case "ParkBuildingToggle":
					CurrentBuildingType = BuildingType.Park;
					// The floor chooser is hidden for the park and shown for A and B.
					FloorToggle.gameObject.SetActive(false);
					TitleText.text = "园区总概况";
					break;
				case "ABuildingToggle":
					CurrentBuildingType = BuildingType.A;
					FloorToggle.gameObject.SetActive(true);
					TitleText.text = "A楼总概况";
					break;
				case "BBuildingToggle":
					CurrentBuildingType = BuildingType.B;
					FloorToggle.gameObject.SetActive(true);
					TitleText.text = "B楼总概况";
					break;
			}

			// Every building change goes back to the whole-building floor entry and closes the
			// floor list before new figures are drawn.
			FloorNumberToggles[0].isOn = true;
			FloorAnimation.DOPlayBackwards();

			RandomData();
		}
	}

	public void DOFloorPlayBackwards()
	{
		FloorAnimation.DOPlayBackwards();
	}

	private void UpdateGroupData()
	{
		switch (CurrentDataType)
		{
			case DataType.income:
				switch (CurrentBuildingType)
				{
					case BuildingType.Park:
						break;
					case BuildingType.A:
						break;
					case BuildingType.B:
						break;
				}
				break;
			case DataType.less:
				switch (CurrentBuildingType)
				{
					case BuildingType.Park:
						break;
					case BuildingType.A:
						break;
					case BuildingType.B:
						break;
				}
				break;
		}
	}
	private void RandomData()
	{
		// The float overload of Range includes both ends, and ToString prints the float as is, so
		// these figures usually show decimal digits.
		PriceData.text = UnityEngine.Random.Range(5000f, 8000f).ToString();
		AccountsData.text = UnityEngine.Random.Range(5000f, 8000f).ToString();
		ReceivedData.text = UnityEngine.Random.Range(5000f, 8000f).ToString();

		for (int i = 0; i < 12; i++)
		{
			// Whole numbers from 1000 to 2499, because the int overload excludes the upper bound.
			MonthIncomeData[i] = UnityEngine.Random.Range(1000, 2500);
		}
		ChangeGraphData(LessLineGraph.lineSeries[0].GetComponent<WMG_Series>(), MonthIncomeData);
	}
	void ChangeGraphData(WMG_Series wMG_Series, float[] data)
	{
		// Only existing points are overwritten, with 1-based x values, so data needs at least as
		// many entries as the series has points; the series is then switched off and on and the
		// graph refreshed after each write.
		for (int i = 0; i < wMG_Series.pointValues.Count; i++)
		{
			wMG_Series.pointValues[i] = new Vector2(i + 1, data[i]);
		}
		wMG_Series.gameObject.SetActive(false);
		wMG_Series.gameObject.SetActive(true);

		LessLineGraph.Refresh();
	}

	public void BackHome()
	{
		DisAppear();
		XSingleton<UIManager>.Instance.GetUI<HomeUI>().Appear();
	}
}
