// Stand-in for the phone's screen and touch: reads commands, one a line, from standard input and
// prints the screen after each. See Device.Phone and Device.Screen.
using Device;

var phone = await Phone.Start(Environment.GetEnvironmentVariable("DEVICE_DATA") ?? "device-data");
Console.WriteLine(await phone.Run("screen"));
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
	if (line.Trim().Length > 0)
	{
		Console.WriteLine("> " + line);
		Console.WriteLine(await phone.Run(line));
	}
}
