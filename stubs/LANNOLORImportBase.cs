// Stand-in for LANNOLORImportBase of the foundation library LANNOLOR.DHIfl, which is not in the
// repository: constructing it does nothing more.
namespace LANNOLOR.DHIfl
{
	public class LANNOLORImportBase
	{
	}
}
