namespace eStore.Helpers
{
    /// <summary>The answer of the eStore web service, serialized to JSON.</summary>
    public class JsonData
    {
        public bool Status { get; set; }
        public string Message { get; set; }
        /// <summary>The total number of products.</summary>
        public string Text { get; set; }
        public string HTML { get; set; }
    }
}
