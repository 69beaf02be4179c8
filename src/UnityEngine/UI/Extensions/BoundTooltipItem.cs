/*
 * A single tooltip that callers reach through the static Instance, which Awake sets and which a
 * FindObjectOfType search fills if Awake has not run yet. Awake falls back to a child Text and
 * hides the tooltip. ShowTooltip sets the text, moves the tooltip to pos plus ToolTipOffset and
 * activates it.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Extensions/Bound Tooltip/Tooltip Item")]
	public class BoundTooltipItem : MonoBehaviour
	{
		public Text TooltipText;
		public Vector3 ToolTipOffset;

		private static BoundTooltipItem instance;

		public static BoundTooltipItem Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<BoundTooltipItem>();
				}
				return instance;
			}
		}

		public bool IsActive
		{
			get { return this.gameObject.activeSelf; }
		}

		void Awake()
		{
			instance = this;
			if (!TooltipText)
				TooltipText = GetComponentInChildren<Text>();

			HideTooltip();
		}


		public void ShowTooltip(string text, Vector3 pos)
		{
			if (TooltipText.text != text)
				TooltipText.text = text;

			this.transform.position = pos + ToolTipOffset;
			this.gameObject.SetActive(true);
		}

		public void HideTooltip()
		{
			this.gameObject.SetActive(false);
		}
	}
}
