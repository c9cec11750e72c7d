Stand-in for the prepacked UC300ETH plugin file UC300ETH.sig for Mach4: a placeholder, the installer only copies it.
