namespace RenmeNo.HttpDelegate
{
    /// <summary>
    /// The body text of a Request's answer.
    /// </summary>
    public class Response
    {
        public string Text;

        public Response(string text)
        {
            Text = text;
        }
    }
}
