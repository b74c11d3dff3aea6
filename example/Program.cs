// Starts the scene and reads typed lines, each a UI event, until the input ends or quit is clicked.
using System;

Scene scene = new Scene();
Console.Write(scene.Show());
Console.WriteLine("Type 'help' for the events.");
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.Write(scene.Handle(line));
}
