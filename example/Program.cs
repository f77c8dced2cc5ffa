/*
 * Prints whether MailCreator opened the mail for the first argument's link.
 */
using System;
using NeoOutlookLib;

class Program
{
    static void Main(string[] args)
    {
        Console.WriteLine("Mail opened: {0}", new MailCreator(args[0]).ParseAndExecute());
    }
}
