using System.Collections;

public partial class CStartLine
{
	/// <summary>
	/// The hint words start hidden, until Update shows them after 10 s.
	/// </summary>
	IEnumerator StartAnim()
	{
		if (hintWords != null)
		{
			hintWords.gameObject.SetActive(false);
		}
		yield break;
	}
}
