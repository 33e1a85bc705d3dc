namespace Telnorel
{
	// The shapes of the program's subs, as initialize() registers them in htSubs.
	public delegate string del0();
	public delegate string del1(string a);
	public delegate string del2(string a, string b);
	public delegate string del3(string a, string b, string c);
}
