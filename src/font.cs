/// <summary>
/// Font slots numbered from zero; MAX equals their count, five.
/// </summary>
enum FONT : int{
	IPAG18=0,
	IPAG25,
	IPAG35,
	IPAG50,
	IPAM60,
	MAX
}
