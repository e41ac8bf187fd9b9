// Stand-in for the EasyRoads3D road asset: playerCtrl opens the namespace and uses nothing in it.
namespace EasyRoads3D {
}
