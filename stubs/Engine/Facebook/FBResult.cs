// Stand-in for the Facebook SDK's FBResult: an answer's text and error.
public class FBResult
{
	public FBResult(string error)
	{
		Error = error;
		Text = string.Empty;
	}

	public string Error { get; private set; }

	public string Text { get; private set; }
}
