Stand-in for the prepacked UC400ETH plugin file UC400ETH.sig for Mach4: a placeholder, the installer only copies it.
