Stand-in for the prepacked UC100 plugin file UC100.sig for Mach4: a placeholder, the installer only copies it.
