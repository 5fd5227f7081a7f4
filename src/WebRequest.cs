using System.Collections.Generic;

/// <summary>
/// A request to the game backend: the parameters it was sent with and the data it answered, or
/// an error.
/// </summary>
public class WebRequest<T>
{
	public class Parameter
	{
		public Parameter(string value)
		{
			Value = value;
		}

		public string Value { get; private set; }
		public int IntValue { get { return int.Parse(Value); } }
	}

	private readonly Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>();

	public T Data { get; set; }
	public bool IsError { get; set; }

	public void SetParameter(string name, object value)
	{
		parameters[name] = new Parameter(value.ToString());
	}

	public Parameter GetParameter(string name)
	{
		return parameters[name];
	}
}
