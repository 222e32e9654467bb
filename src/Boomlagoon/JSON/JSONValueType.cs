namespace Boomlagoon.JSON
{
    // NOTE: Changing the order of the items in this file will result:
    // JSONValueType.String == 0,
    // JSONValueType.Number == 1,
    // JSONValueType.Object == 2,
    // JSONValueType.Array == 3,
    // JSONValueType.Boolean == 4,
    // JSONValueType.Null == 5
    public enum JSONValueType
    {
	    String,
	    Number,
	    Object,
	    Array,
	    Boolean,
	    Null
    }
}
