namespace Dorbetor.Geometry {
	// Namespace named by `using Dorbetor.Geometry;` in IndConnect.cs and WebStageSelect.cs; nothing
	// in the game uses a type from it.
}
