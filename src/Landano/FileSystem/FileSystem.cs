namespace Landano.FileSystem
{
}
