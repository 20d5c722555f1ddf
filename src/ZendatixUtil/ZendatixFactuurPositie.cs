namespace ZendatixUtil
{
    /// <summary>Position on the page in millimetres from the left and top edges.</summary>
    public class ZendatixFactuurPositie
    {
        public double pubLinks;
        public double pubBoven;
    }
}
