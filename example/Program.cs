// Does the engine's part: creates the component, asks it for a request and prints what it got back.
using System;
using System.Text;

var www = new NetworkLayer().syncWithServer(int.Parse(args[0]), args[1]);
Console.WriteLine("POST " + www.url);
foreach (var header in www.headers)
	Console.WriteLine(header.Key + ": " + header.Value);
Console.WriteLine();
Console.WriteLine(Encoding.UTF8.GetString(www.postData));
