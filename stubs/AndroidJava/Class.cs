// Stand-in for Java's java.lang.Class: a class of the Java side, known by its name.
namespace java.lang
{
	internal sealed class Class
	{
		readonly System.Type type;

		internal Class(System.Type type)
		{
			this.type = type;
		}

		internal string getName()
		{
			return type.FullName;
		}
	}
}
