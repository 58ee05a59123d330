namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
}
