// Part of the project's stand-in for the Stylet MVVM library (not the library itself).
namespace Stylet
{
    public class LabelledValue<T>
    {
        public LabelledValue(string label, T value)
        {
            Label = label;
            Value = value;
        }

        public string Label { get; set; }

        public T Value { get; set; }

        public override string ToString()
        {
            return Label;
        }
    }
}
