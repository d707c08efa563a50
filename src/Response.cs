/*
 * A request's answer: a Hashtable of data and an error object.
 */
using System.Collections;

public class Response
{
	public Hashtable data;

	public object error;
}
