// Stand-in for the Ultimate Mobile plug-in's singleton base: one lazily made instance per type.
public abstract class SA_Singleton<T> where T : new()
{
	static T current;

	public static T instance
	{
		get
		{
			if (current == null) current = new T();
			return current;
		}
	}
}
