namespace USB_Charger
{
    /// <summary>
    /// One chart value; it is read back as a double where a chart maps it.
    /// </summary>
    public class ObservableValue
    {
        public ObservableValue(double value)
        {
            Value = value;
        }

        public double Value { get; set; }

        public static implicit operator double(ObservableValue observableValue)
        {
            return observableValue.Value;
        }
    }
}
