namespace Com.Jaldenex.MobileMode
{
    public partial class Profile
    {
        /// <summary>Turns a profile column's stored text into the value or object a caller gets.</summary>
        internal delegate object StringToObject(string value);

        private partial class AttrMapEntry
        {
            public int FieldNumber;
            public StringToObject ObjectConverter;
            public StringToObject ValueConverter;
        }
    }
}
