Stand-in for the prepacked AXBB plugin file AXBB.sig for Mach4: a placeholder, the installer only copies it.
