// dotnet run --project example -- <module> [p<join>=<value>]... [<step>]...
// Prints each string the module sends and, after the start and after each step, its feedback.
using System;
using System.Linq;

if (args.Length == 0 || !Processor.Modules.ContainsKey(args[0]))
{
    Console.Error.WriteLine($"unknown module: {args.FirstOrDefault()}; one of {string.Join(", ", Processor.Modules.Keys)}");
    return 1;
}
var parameters = args.Skip(1).Where(a => a.StartsWith('p')).Select(a => a.Substring(1).Split('='))
    .ToDictionary(p => uint.Parse(p[0]), p => ushort.Parse(p[1]));
var processor = new Processor(args[0], args[0], parameters);
Print();
foreach (var step in args.Skip(1).Where(a => !a.StartsWith('p')))
{
    processor.Step(step);
    Print();
}
return 0;

void Print()
{
    processor.Sent.ForEach(Console.WriteLine);
    processor.Sent.Clear();
    Console.WriteLine(processor.Feedback());
}
