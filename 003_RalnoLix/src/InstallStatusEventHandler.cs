/*
 * Declares the handler signature taking a sender and InstallStatusEventArgs.
 */
namespace RalnoLix
{
    internal delegate void InstallStatusEventHandler(object sender, InstallStatusEventArgs e);
}
