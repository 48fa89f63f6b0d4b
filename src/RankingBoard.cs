using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one page of the ranking, a row per TextBox under m_rows; its page buttons ask
/// PageRequester for the page before or after.
/// </summary>
public class RankingBoard : MonoBehaviour
{
	public delegate void RequestPage(short pageNumber, short returnCount);

	/// <summary>
	/// Holds a TextBox per row; a page has as many rows.
	/// </summary>
	public GameObject m_rows;

	private RequestPage m_pageRequester;
	private int m_totalCount;
	private short m_page = 1;

	public RequestPage PageRequester
	{
		get { return m_pageRequester; }
		set { m_pageRequester = value; }
	}

	private TextBox[] Rows
	{
		get { return m_rows.GetComponentsInChildren<TextBox>(); }
	}

	public void SetRanking(int totalCount, List<RankResult> results)
	{
		m_totalCount = totalCount;

		TextBox[] rows = Rows;
		for (int i = 0; i < rows.Length; ++i)
		{
			if (i < results.Count)
				rows[i].SetText(string.Format("{0}. {1}  Wave {2}  {3:0.000}s", results[i].ranking, results[i].userID, results[i].wave, results[i].playTime / 1000.0f));
			else
				rows[i].SetText(string.Empty);
		}
	}

	public void PreviousPage()
	{
		if (1 < m_page)
			ShowPage((short)(m_page - 1));
	}

	public void NextPage()
	{
		if (m_page * Rows.Length < m_totalCount)
			ShowPage((short)(m_page + 1));
	}

	private void ShowPage(short page)
	{
		m_page = page;
		m_pageRequester(m_page, (short)Rows.Length);
	}
}
